using UnityEngine;

	/// <summary>
	/// Shows a number on one of three digit layouts: one, two or three digits, enabling only the
	/// group that matches the value.
	/// </summary>
	public class NumGroupSign:MonoBehaviour
	{
		public NumSign num11;
		public NumSign num21;
		public NumSign num22;
		public NumSign num31;
		public NumSign num32;
		public NumSign num33;
	
		public int debugNum;
		public bool ifa;

		void Start ()
		{
			setNum (100);
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (ifa) {
				setNum(debugNum);
				ifa = false;
			}
		}
		 
		/// <summary>
		/// Values of 1000 or more still use the three-digit group, so the first digit gets num /
		/// 100, e.g. 1234 gives 12. Negative values fall to the single-digit branch.
		/// </summary>
		public void setNum (int num)
		{
			if (num >= 100) {
				num11.gameObject.SetActive(false);
				num21.gameObject.SetActive(false);
				num22.gameObject.SetActive(false);

				num31.gameObject.SetActive(true);
				num32.gameObject.SetActive(true);
				num33.gameObject.SetActive(true);

				// For 347: 347 / 100 = 3, 347 / 10 % 10 = 4, 347 % 10 = 7.
				num31.setNum( num / 100);
				num32.setNum(num / 10 % 10);
				num33.setNum(num % 10);
			} else if (num >= 10) {
				num11.gameObject.SetActive(false);
				num21.gameObject.SetActive(true);
				num22.gameObject.SetActive(true);
				
				num31.gameObject.SetActive(false);
				num32.gameObject.SetActive(false);
				num33.gameObject.SetActive(false);

				num21.setNum(num / 10);
				num22.setNum(num % 10);
			} else {
				num11.gameObject.SetActive(true);
				num21.gameObject.SetActive(false);
				num22.gameObject.SetActive(false);

				num31.gameObject.SetActive(false);
				num32.gameObject.SetActive(false);
				num33.gameObject.SetActive(false);

				num11.setNum(num);
			}
		}
	}
public class NumSign : MonoBehaviour {

	public Material material;
	public int testNum;

	public bool ifa;

	// Use this for initialization
	void Start () {
		// Renderer.material gives this object its own material instance, so setting _Num here
		// leaves other digits unchanged.
		material = this.renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
		if (ifa) {
			setNum(testNum);
			ifa = false;
		}
	}

	/// <summary>
	/// Takes the material here when Start has not run yet, e.g. when the group activates this digit
	/// and sets it in the same call.
	/// </summary>
	public void setNum(int num)
	{
		if (material == null) {
			material = this.renderer.material;
		}
		material.SetFloat ("_Num", num);
	}
}
