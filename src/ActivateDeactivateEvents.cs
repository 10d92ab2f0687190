/*
 * Event targets that switch a given GameObject and all its children on or off with
 * SetActiveRecursively.
 */
using UnityEngine;

public class ActivateDeactivateEvents : MonoBehaviour
{
	public void ActivateObject( GameObject target )
	{
		target.SetActiveRecursively( true );
	}

	public void DeactivateObject( GameObject target )
	{
		target.SetActiveRecursively( false );
	}
}
