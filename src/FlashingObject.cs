/*
 * Flashes the target object, or this object when no target is set, either by toggling all child
 * renderers or by tinting them through colour proxies. StartFlashing runs a coroutine that flips
 * state every flashRate seconds until flashDuration is used up, then calls StopFlashing.
 * StopFlashing restores the normal look, stops every coroutine on this component and raises
 * onStoppedFlashing.
 */
using UnityEngine;
using System.Collections;

public class FlashingObject : MonoBehaviour
{
	public bool startFlashingOnLoad = false;
	
	public float flashRate = 0.25f;
	public float flashDuration = 1.0f;
	
	public enum FlashType
	{
		Flicker = 0,
		Color = 1
	};
	
	public FlashType flashType = FlashType.Flicker;
	public Color flashColor;
	public GameObject target;
	
	public Delegate onStartedFlashing;
	public Delegate onStoppedFlashing;
	
	private GameObject Source
	{
		get
		{
			return (target == null) ? gameObject : target;
		}
	}
	
	public void Start()
	{
		if (startFlashingOnLoad)
		{
			StartFlashing();
		}
	}
		
	public void StartFlashing()
	{
		// Calling this while already flashing starts a second coroutine alongside the first.
		StartCoroutine(FlashCoroutine());
		
		onStartedFlashing.Exec(this);
	}
	
	public void StopFlashing()
	{
		// Always ensure the object is enabled on exit.
		SetFlickerState(true);
		StopAllCoroutines();
		
		onStoppedFlashing.Exec(this);
	}
	
	private IEnumerator FlashCoroutine()
	{
		bool isOn = true;
		float time = 0;
		
		// A negative duration flashes forever. With rate 0.25 and duration 1.0, flips happen at
		// 0.25, 0.5, 0.75, 1.0 and 1.25, five in all, before the loop exits.
		while (flashDuration < 0 || time <= flashDuration)
		{
			yield return new WaitForSeconds(flashRate);
		
			time += flashRate;
			isOn = !isOn;
			SetFlickerState(isOn);
		}
		
		StopFlashing();
	}
	
	/// <summary>
	/// Passing true gives the normal look: visible renderers for Flicker, tint removed for Color.
	/// </summary>
	private void SetFlickerState(bool off)
	{
		if (flashType == FlashType.Flicker)
		{
			SetVisible(off);
		}
		else
		{
			SetFlashColor(!off);
		}
	}
	
	private void SetVisible(bool visible)
	{
		GameObject src = Source;
		
		Renderer[] rs = src.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer r in rs)
		{
			r.enabled = visible;
		}
	}
	
	private void SetFlashColor(bool on)
	{
		GameObject src = Source;
		
		if (on)
		{
			Renderer[] rs = src.GetComponentsInChildren<Renderer>();
			
			foreach (Renderer r in rs)
			{
				FlashingObject_ColorProxy colorProxy = r.GetComponent<FlashingObject_ColorProxy>();
				if (colorProxy == null)
				{
					colorProxy = r.gameObject.AddComponent<FlashingObject_ColorProxy>();
				}
				colorProxy.SetColor(flashColor);				
			}
		}
		else
		{
			FlashingObject_ColorProxy[] colorProxies = src.GetComponentsInChildren<FlashingObject_ColorProxy>();
			
			foreach (FlashingObject_ColorProxy cp in colorProxies)
			{
				cp.Remove ();
			}
		}
	}
}
