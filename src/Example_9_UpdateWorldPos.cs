using UnityEngine;

/// <summary>
/// Scrip allow update the world position of the object in the shader
/// </summary>
public class Example_9_UpdateWorldPos : MonoBehaviour {

	private Renderer mRenderer;
	private Material mat;

	void Start () 
	{
		// The position is written here and again each Update, so the shader follows the object.
		mRenderer = GetComponent<Renderer>();

		if(mRenderer != null)
			mat = mRenderer.material;

		// Set world position
		if(mat != null && mRenderer != null)
		{
			mat.SetVector("_V_WIRE_ObjectWorldPos", transform.position);
			DynamicGI.UpdateMaterials (mRenderer);

		}
	}

	void Update()
	{
		// Update world position of the object 
		if(mat != null)
			mat.SetVector("_V_WIRE_ObjectWorldPos", transform.position);
		DynamicGI.UpdateMaterials (mRenderer);
	}

}
