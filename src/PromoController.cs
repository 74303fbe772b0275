using UnityEngine;

/// <summary>
/// Answers which promotions are on, from the player's active promos. A special promo of a job is
/// active under the code "{special}_{job}", "Filter_Swamp" for instance.
/// </summary>
public class PromoController : SingletonBehaviour<PromoController>
{
	public bool GetPromoActive(string id)
	{
		return SingletonBehaviour<User>.instance.GetPromoActive(id);
	}

	public bool IsSpecialPromoActive(PromoSpecial promo, JobType job)
	{
		return GetPromoActive(promo + "_" + job);
	}
}
