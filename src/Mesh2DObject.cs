/*
 * Copies layerName and sortingOrder onto the MeshRenderer in Awake, so meshes sort with 2D
 * sprites; ExecuteInEditMode also applies them in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Mesh2DObject : MonoBehaviour {
	public string layerName = "Object";
	public int sortingOrder = 1;
	
	void Awake()
	{
		if( !Application.isPlaying )
		{
			MeshRenderer mesh = this.GetComponent<MeshRenderer>();
			mesh.sortingLayerName = layerName;
			mesh.sortingOrder = sortingOrder;			
		}
		else
		{
			MeshRenderer mesh = this.GetComponent<MeshRenderer>();
			mesh.sortingLayerName = layerName;
			mesh.sortingOrder = sortingOrder;
		}
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
}
