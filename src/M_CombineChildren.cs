/*
 * Merges the meshes of this object and its children into combined meshes, grouped by shared
 * material, once at startup. Each enabled renderer's submeshes are collected per material, with
 * transforms expressed in this object's local space, and the source renderers are then disabled.
 * With a single material the combined mesh goes on this object itself. With several materials,
 * each one gets a new child named "Combined mesh". The actual merging is done by
 * MeshCombineUtility.Combine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Combine children.
/// </summary>
[AddComponentMenu("Mesh/Combine Children")]
public class M_CombineChildren : MonoBehaviour {

	public bool generateTriangleStrips = true;// Should this script generate Triangle Strips for faster rendering?	
    void Start ()
    {	
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
		// Moving each child's world matrix into this object's local space lets the combined mesh
		// sit under this transform without applying it twice.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		System.Collections.Hashtable materialToMesh = new System.Collections.Hashtable();

		for (int i=0;i<filters.Length;i++)
		{		
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;			
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			
			// Disabled renderers and filters without a mesh are left untouched and excluded from
			// combining.
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
						
				Material[] materials = curRenderer.sharedMaterials;							
				for (int m=0;m<materials.Length;m++) {
					// Materials beyond the mesh's submesh count reuse its last submesh. For
					// example, three materials on a two-submesh mesh map to submeshes 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
			
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					}
					else {
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}				
				}
			
				// Hidden so the original geometry is not drawn alongside the combined result.
				curRenderer.enabled = false;
			}		
		}
		
        foreach (System.Collections.DictionaryEntry de in materialToMesh)
        {
			ArrayList elements = (ArrayList)de.Value; 
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// only one material: put the combined mesh on this object itself
			if (materialToMesh.Count == 1)
			{  // there is a problem with making LOD groups work with combined meshes...
				// The filter and renderer are added only when missing, since this object may
				// already carry its own.
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");

				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));	
			    filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			} else 
			{		
				// An identity local transform makes the local-space vertex data line up with this
				// object.
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent (typeof (MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);	
			}		
        }
    }
}
