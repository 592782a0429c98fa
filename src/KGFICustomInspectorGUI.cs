/*
 * Contract for drawing inspector GUI for any object, told whether that object is a prefab.
 */
using System;

public interface KGFICustomInspectorGUI
{
    void DrawInspectorGUI(System.Object theObject, bool theIsPrefab);
}
