/*
 * Delegate type reporting a load's name, done flag, float progress and an untyped data object.
 */
using UnityEngine;

public delegate void SceneDataLoadCallback(string loadingName, bool isDone, float progress, object data);
