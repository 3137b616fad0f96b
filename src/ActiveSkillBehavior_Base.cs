using UnityEngine;

/// <summary>
/// Works similar to behaviours, but it is not monobehaviour, so it does not have enabled, etc...
/// </summary>
public class ActiveSkillBehavior_Base
{
	public PlayerCards.PlayerCard Owner;
	public ActiveSkillBehavior_Base()
	{

	}
	public ActiveSkillBehavior_Base(PlayerCards.PlayerCard _owner)
	{
		Owner = _owner;
	}

	/// <summary>
	/// Mana is truncated to int before it is compared with the cost.
	/// </summary>
	protected bool HasEnoughMana
	{
		get {
			return (int)BattleManager.instance.ManaCounter.ManaPoints >= Owner.TotalSpellManaCost;
		} 
	}

	private void CastSpellCommonTasks()
	{
		BattleManager.instance.ManaCounter.ManaPoints -= Owner.TotalSpellManaCost;

	}
	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Deducts the spell cost only if enough mana remains. Subclasses call this after their own
	/// effect, so the check runs again here.
	/// </summary>
	public virtual void ApplyEffect()
	{
		if (HasEnoughMana)
		{
			CastSpellCommonTasks ();
		} 
	}

	public virtual void TokenCreatedByThisSpellCollected(RailElement token)
	{
	}
}
