// Stand-in for the KGF (Kolmich) framework classes that src's KGFI*.cs interfaces and GameObjectSpriteFunctions name: KGFDebug's log entry type, KGFMessageList, KGFUtility.SetChildrenActiveRecursively.
using UnityEngine;

public class KGFDebug
{
	// One log entry, as handed to KGFIDebug.Log.
	public class KGFDebugLog
	{
	}
}

// Validation messages, as returned by KGFIValidator.Validate.
public class KGFMessageList
{
}

public static class KGFUtility
{
	// Sets the active state of every child and grandchild of the object, not of the object itself.
	public static void SetChildrenActiveRecursively(GameObject obj, bool active)
	{
		Transform t = obj.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject child = t.GetChild(i).gameObject;
			child.SetActive(active);
			SetChildrenActiveRecursively(child, active);
		}
	}
}
