/*
 * Starts a conversation when activated, taking the Conversation component from its own object if
 * the field is empty.
 */
using UnityEngine;
using WitchThief;

public class StartConversationTrap : Trap
{
	public Conversation conversation;

	/// <summary>
	/// Reset runs in the editor when the component is added or reset, so the field is pre-filled
	/// from a Conversation on the same object.
	/// </summary>
	private void Reset()
	{
		if(transform.GetComponent<Conversation>() != null)
		{
			conversation = transform.GetComponent<Conversation>();
		}
	}

	public override void Activate()
	{
		base.Activate();

		// This runtime lookup covers a field left empty in the inspector; if the object has no
		// Conversation either, only a log message results.
		if(conversation == null)
		{
			if (transform.GetComponent<Conversation>() != null)
			{
				conversation = transform.GetComponent<Conversation>();
			}
		}

		if(conversation != null)
		{
			conversation.BeginConversation();
		}
		else
		{
			Debug.Log("Don't know which character you are for the cutscene");
		}
	}
}
