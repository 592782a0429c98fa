/*
 * Callback signatures for a plain message and for URL loads that report success plus text or a
 * Texture.
 */
using UnityEngine;
public delegate void IAPSystemMsgCallback(string Msg);
public delegate void LoadUrlDone(bool bSuccess, string Text);
public delegate void LoadTextureUrlDone(bool bSuccess, Texture pTexture);
