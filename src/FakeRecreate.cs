/*
 * Declares the callback that receives an effect name together with a newly created GameObject.
 */
using UnityEngine;

public delegate void FakeRecreate_Callback(string EffectName, GameObject NewGameObject);
