/*
 * At start, enables the color correction and noise effects if PromoController reports the given
 * special promo active for the scene's SwampGameController type.
 */
using UnityEngine;

public class SwapCameraFilter : MonoBehaviour
{
	public PromoSpecial promo;
	
	private SwampGameController m_controller;
	
	public ColorCorrectionEffect colorEffect;
	public NoiseEffect noiseEffect;

	void Awake()
	{
		m_controller=(SwampGameController)FindObjectOfType(typeof(SwampGameController));
	}

	void Start()
	{
		if(PromoController.instance.IsSpecialPromoActive(promo,m_controller.type))
		{
			colorEffect.enabled=true;
			noiseEffect.enabled=true;
		}
	}
}
