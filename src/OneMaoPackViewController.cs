using UnityEngine;

public class OneMaoPackViewController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnBuy()
	{
		// The purchase call is skipped when isInstallFreedom is set, but the panel still closes.
		if(!GameSetting.GetInstance().isInstallFreedom)
		{
			ThirdPartUtil.PurchasePay("ft_zas_onemaopack");
		}
		
		Destroy(this.gameObject);
	}
	
	public void OnClose()
	{
		Destroy(this.gameObject);
	}
}
