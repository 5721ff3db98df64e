/*
 * Abstract player base on top of AttackManager: subclasses must implement the kick and punch
 * handlers and may override the empty enable and disable hooks for animation events.
 */
using UnityEngine;

public abstract class PlayerBase : AttackManager {

	public PlayerUtility playerUtility;

	public abstract void On_Kick(int index, bool isKick);
	public abstract void On_Punch(int index, bool isPunch);

    #region Animation events
    /// <summary>
    /// These default to doing nothing, so a subclass overrides only the hooks it needs.
    /// </summary>
    public virtual void OnRight_Punch_Enable(){}
    public virtual void OnRight_Punch_Disable(){}
    public virtual void OnLeft_Punch_Enable(){}
    public virtual void OnLeft_Punch_Disable(){}
    public virtual void OnRight_Kick_Enable(){}
    public virtual void OnRight_Kick_Disable(){}
    public virtual void OnLeft_Kick_Enable(){}
    public virtual void OnLeft_Kick_Disable(){}
    #endregion
}
