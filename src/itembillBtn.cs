using UnityEngine;

public class itembillBtn : MonoBehaviour {
	public string skuId = string.Empty;
	public string functionName = string.Empty;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

	private void OnClick()
	{
		// Forwards both inspector strings to BuyItem when this object is clicked.
		AndroidManager.Instance.BuyItem(skuId, functionName);
	}
}
