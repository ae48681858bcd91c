/*
 * Forwards trigger enter and exit events from this object to a parent CharacterController2D, but
 * only when the other collider is itself a trigger. setParentCharacterController must be called
 * before any such event, or the forwarding fails on a null reference.
 */
using UnityEngine;

public class CC2DTriggerHelper : MonoBehaviour
{
	private CharacterController2D _parentCharacterController;
	
	
	#region Monobehaviour
	
	public void setParentCharacterController( CharacterController2D parentCharacterController )
	{
		_parentCharacterController = parentCharacterController;
	}
	

	void OnTriggerEnter2D( Collider2D col )
	{
		if( col.isTrigger )
			_parentCharacterController.OnTriggerEnter2D( col );
	}
	
	
	void OnTriggerExit2D( Collider2D col )
	{
		if( col.isTrigger )
			_parentCharacterController.OnTriggerExit2D( col );
	}

	#endregion
}
