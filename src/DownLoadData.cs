/*
 * Holds one asset bundle download's WWW request, outcome flags and loaded bundle.
 */
using UnityEngine;

public class DownLoadData
{
    public WWW             www;
    public bool            bFaild;
    public bool            bSuccess;
    public AssetBundle     theAssetBundle;
}
