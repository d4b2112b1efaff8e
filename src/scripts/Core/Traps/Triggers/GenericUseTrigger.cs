/*
 * Keeps a static list of the enabled use triggers and tags each one as Zones/GenericUse when it is
 * enabled. An outside call to Trigger activates its traps. The button phrase fields and the freeze
 * length are only stored here.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Warden/Trigger/Generic Use Object")]
public class GenericUseTrigger : TrapTrigger
{
	/// <summary>
	/// This list is shared by every instance, gaining an entry on enable and losing it on disable,
	/// so it holds only the currently enabled triggers.
	/// </summary>
	static readonly List<GenericUseTrigger> instances = new List<GenericUseTrigger>();
	
	[Tooltip("The localized string that will be displayed on the Use button in the Face Buttons section of the on-screen gui")]
	[SerializeField] internal TextAsset buttonPhraseAsset;
    [Header("Player Settings")]
    [Tooltip("Seconds to wait before player is automatically put back into idle. Set to -1 to ignore (Player must instead be re-activated by an anim event or SMB)")]
    [Range(-1,20)] public float playerFreezeLength = 1.0f;

    [Tooltip("Legacy - Pre-localization, use below buttonPhraseAsset now")]
    public string guiButtonPhrase = "Use";

    void OnEnable()
	{
		instances.Add(this);
		tag = "Zones/GenericUse";
	}

	void OnDisable()
	{
		instances.Remove(this);
	}

	public void Trigger()
	{
		ActivateTraps();
	}
}
