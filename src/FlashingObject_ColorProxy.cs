/*
 * Tints a renderer and later restores it. SetColor saves the shared material once, then uses
 * Unity's material accessor, which gives the renderer its own copy to recolour. Remove destroys
 * that copy and puts the saved shared material back.
 */
using UnityEngine;

public class FlashingObject_ColorProxy : MonoBehaviour
{
	private Material oldSharedMaterial;
	
	public void SetColor(Color color)
	{
		Renderer r = GetComponent<Renderer>();
		
		if (r == null)
		{
			return;
		}
		
		// Only the first call while tinted changes the colour; later calls ignore their argument
		// until Remove runs.
		if (oldSharedMaterial == null)
		{
			oldSharedMaterial = r.sharedMaterial;
			r.material.color = color;
		}
	}
	
	public void Remove()
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null && oldSharedMaterial != null)
		{
			Destroy(r.sharedMaterial);
			r.sharedMaterial = oldSharedMaterial;
			oldSharedMaterial = null;
		}
	}
}
