/*
 * Shows one of two bundle offers, chosen by index. Buying requests the matching product only when
 * isInstallFreedom is false and the bundle's weapon is not already owned. The view closes in every
 * case.
 */
using UnityEngine;

public class Pack06ViewController : MonoBehaviour {

	public GameObject pack1;
	public GameObject pack2;

	int currentIndex = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnClose()
	{
		Destroy (this.gameObject);
	}


	public void setPackIndex (int index)
	{
		// Index 0 shows the first pack; any other value shows the second.
		if(index == 0)
		{
			pack1.SetActive(true);
			pack2.SetActive(false);
		}
		else
		{
			pack1.SetActive(false);
			pack2.SetActive(true);
		}

		// OnBuy matches only 0 or 1, so any other stored index requests no purchase.
		currentIndex = index;
	}

	public void OnBuy()
	{
		if(!GameSetting.GetInstance().isInstallFreedom &&
		   !GameSetting.GetInstance().weaponWithName("bolt_2").hasWeapon()
		   && currentIndex == 0)
		{
			ThirdPartUtil.PurchasePay("ft_zas_pack06_tile1");
		}

		if(!GameSetting.GetInstance().isInstallFreedom &&
		   !GameSetting.GetInstance().weaponWithName("M249_2").hasWeapon()
		   && currentIndex == 1)
		{
			ThirdPartUtil.PurchasePay("ft_zas_pack06_tile2");
		}


		Destroy(this.gameObject);
	}
}
