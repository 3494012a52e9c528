using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System.Text.RegularExpressions;
using System;
using PelraRa.Json;
#if UNITY_ANDROID
using IgaworksUnityAOS;
#endif

public class FenrivikBilling : MonoBehaviour {
	public delegate void CALLBACK(string packet , string stageType, int stageNo, int totalCount);
	
	public enum MSGCODE : int {
		successed = 10000,
		exception_api = 20000,
		disconnect_db = 30001,
		overlap_nickname = 10001,
		non_user = 10002,
		overlap_udid = 10003,
		non_user_no = 10004,
		non_rank_plan = 10005,
		non_rank_data = 10006,
	}
	
	private int MsgCode;
	private string Msg;
	
	#region public
	public string PackageName;		// set it in the inspector
	public static string[] InAppProducts = {};
	
	public static event Action<string> purchaseSucceedEvent;
	
	#endregion
	
	#region private
	
	private int retryCount_OriginalJson = 0;
	private int retryCount = 0;
	
	private string BillingKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	private string priceId = string.Empty;
	#endregion
	
	
	#region OBJECT_SINGLETON
	
	/// 인스턴스
	protected static FenrivikBilling s_instance = null;
	
	/// 인스턴스를 구하기위한 프로퍼티
	public static FenrivikBilling Instance {
		get {
			return s_instance;
		}
	}
	
	/// 오브젝트가 생성될때 바로 호출된다.
	void Awake() {
		// 이미 인스턴스가 존재하면서 인스턴스가 자신이 아니라면 파괴
		if (s_instance != null && Instance != this) {
			Destroy(this.gameObject);
			return;
		}
		
		// 인스턴스를 이 오브젝트로 설정
		s_instance = (FenrivikBilling)FindObjectOfType(typeof(FenrivikBilling));
		if (s_instance == null) {
			Debug.LogError("an instance of " + typeof(FenrivikBilling) + "is need in the scene, but ther is none.");
		}
	}
	
	#endregion

	/// 플레이어가 구매할때 호출되어야 할 함수. Give an SKU and start the purchase flow
	public void InappPurchaseProduct(int cashItem)
	{
		GoogleIAB.purchaseProduct(InAppProducts[cashItem],"payload that gets stored and returned");
	}
	
	
	/// Json Field를 얻는 함수
	public string GetJsonField(JSONObject json, string field)
	{
		string value = string.Empty;
		
		if(json == null || json["Item"] == null ){
			Debug.LogError("Faild Format Json:" + field);
			return string.Empty;
		}
		
		JSONObject rec = json["Item"][0];
		if(rec != null)
		{
			JSONObject tempData = rec.GetField(field);
			if(tempData != null){
				value = tempData.str;
			}
		}
		
		if(string.IsNullOrEmpty(value))
			value = "0";
		
		return value;
	}
	
	void Start () {
		if(Debug.isDebugBuild) {
			FenrivikBilling.BillingServerURL = "http://dev-billing.example:8084/";
		}
		AndroidPurchaseInit();
	}

	#region google_Play_Billing
	
	public static bool networkFlag = true;
	
	public static List<Product> productList = new List<Product>(); 
	
	// Billing server URL
	public static string BillingServerURL = "https://billing.example/";

	/// 구글 인앱 초기화 Call Initializes the plugin and enables verbose logging and automatic processing
	public void AndroidPurchaseInit()
	{
		GoogleIAB.init( BillingKey);
	}
	
	/// 코루틴 내부 콜백 함수
	public delegate void ProductCallBack(string packet);
	/// 코루틴 내부 콜백 함수
	public delegate void PacketCallBack(string packet, string productId, string jsonstring);

	void OnEnable()
	{
		// Listen to all events for illustration purposes
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		purchaseSucceedEvent += customPurchaseSucceedEvent;
	}


	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		purchaseSucceedEvent -= customPurchaseSucceedEvent;
	}
	
	private void customPurchaseSucceedEvent(string productId) {
		foreach(var item in productList) {
			if(item.product_id.Equals(productId)) {
				int getCash = 0;

				if(item.product_bonus > 0){
					getCash = item.product_give_cash + item.product_bonus;
				} else {
					getCash = item.product_give_cash;
				}
				
				FenrivikOfferwall.Instance.sendBuy(productId, productId + " / " + getCash + " 코인 ");

				UserInfoManager.instance().setAddGold(getCash);
				PelraRaPlugin.Instance.showToast(getCash + "코인이 층전되었습니다.");
				if(productId == "coin_5000") {
					UserInfoManager.instance().setSaveADHide();
					PelraRaPlugin.Instance.hideBanner();
					BC21ADLib.SetADFree();
				}

				Base.refresh();
				break;
			}
		}
	}
	
	/*------------------------------------------------------------------------
		[1] Call: plugin.queryInventory(OEM Product Ids)

		GoogleIABManager.queryInventorySucceededEvent
		GoogleIABManager.queryInventoryFailedEvent

		[2] Buy: GoogleIAB.purchaseProduct(SKU, payload)

		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent
		GoogleIABManager.purchaseFailedEvent
		GoogleIABManager.purchaseSucceededEvent

		[3] Server Verification

		[4] Call: plugin.queryInventory(OEM Product Ids)

		[5] Consume: plugin.consumeProduct(Buy Product Ids);

		GoogleIABManager.queryInventoryFailedEvent
		GoogleIABManager.consumePurchaseFailedEvent
	 ------------------------------------------------------------------------*/

	/*--------------------------------
	 * GoogleIAB WrapperClass Event
	 --------------------------------*/

	/// 정상 인앱을 초기화 시켰을때 호출되는 함수.
	void billingSupportedEvent()
	{
		Debug.Log("[GoogleIAB] billingSupportedEvent");
		Debug.Log("[GoogleIAB:영수증요청] Init");
		StartCoroutine(ProductList(new ProductCallBack(ProductListCallBack)));
		
	}
	
	/// 인앱을 지원하지 않을때 호출되는 함수
	void billingNotSupportedEvent(string error)
	{
		Debug.LogError("[GoogleIAB] billingSupportedEvent:" + error);
	}
	
	/// Call: plugin.queryInventory(OEM Product Ids) [1]
	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debug.Log(string.Format("[GoogleIAB:영수증 확인성공] queryInventorySucceededEvent. 지급받을 아이템 갯수: {0}", purchases.Count ));
		Prime31.Utils.logObject( purchases );
		
		foreach( GooglePurchase item in purchases)
		{
			Debug.Log( "[GoogleIAB:아이템 지급요청] queryInventorySucceededEvent:" + item.productId  );
			retryCount_OriginalJson = 0;
			StartCoroutine(PurchaseVerification(item.originalJson, item.productId, new PacketCallBack(PurchaseCallback)));
		}
	}
	
	// Call: plugin.queryInventory(OEM Product Ids) [1]
	void queryInventoryFailedEvent(string error)
	{
		Debug.LogError(string.Format("[GoogleIAB:영수증 확인실패] queryInventoryFailedEvent"));
		Debug.Log( error );
	}
	
	
	// Buy: GoogleIAB.purchaseProduct( SKU) [2]
	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Debug.Log("[[GoogleIAB:결재중입니다] purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}
	
	// Call: plugin.queryInventory(OEM Product Ids) [4]
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("[GoogleIAB:결재성공] purchaseSucceededEvent");
		
		Debug.Log("[GoogleIAB:영수증요청] purchaseSucceededEvent");
		
		GoogleIAB.queryInventory(InAppProducts );
	}
	
	// GoogleIABManager.purchaseFailedEvent [2]
	void purchaseFailedEvent(string error, int response)
	{
		Debug.LogError("[GoogleIAB:결재실패] purchaseFailedEvent");
		
		Debug.Log(error + " / response : " + response);
		
	}
	
	/// GoogleIABManager.consumePurchaseFailedEvent [5]
	void consumePurchaseFailedEvent(string error)
	{
		Debug.LogError("[GoogleIAB:아이템을 지급받지 못했습니다] consumePurchaseFailedEvent:" + error);
		
		if(retryCount > 3)
			return;
		
		retryCount++;
		
		GoogleIAB.consumeProduct(priceId);
	}
	#endregion
	
	/*--------------------------------
	 * Coroutine
	 --------------------------------*/
	#region Fenrivik Biiling서버 정보를 얻어 오는 코루틴
	/// 인앱 리스트 정보를 얻는 Robby서버에 POST를 날리는 코루틴
	public IEnumerator ProductList(ProductCallBack callback)
	{
		WWWForm form = new WWWForm();
		
		form.AddField( "packageName", PackageName);
		WWW www = new WWW(BillingServerURL +"ProductList", form);
		
		yield return www;
		
		if(www.error!=null)
		{
			Debug.Log("ProductList Error : " + www.error);
			Debug.LogError("인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.");
			yield break;
		}
		
		string decodedstr = Regex.Unescape(www.text);
		callback(decodedstr);
	}
	
	/// 인앱 리스트 정보를 업데이트 하고 인앱을 초기화 시키는 함수
	private void ProductListCallBack(string packet)
	{
		JSONObject json = new JSONObject( packet );
		if( json == null ){
			Debug.LogError("Failed Result:" + packet);
			return;
		}
		
		JSONObject rec = json["Item"][0];
		
		MsgCode = int.Parse(GetJsonField(json, "msgcode"));
		Msg = GetJsonField(json, "msg");
		
		if(MsgCode ==  40001) {
			Debug.LogError("상품정보 리스트가 없습니다.");
			return;
		}else if(MsgCode ==  40003) {
			Debug.LogError("App PackageName 이 올바르지 않습니다.");
			return;
		}
		
		if(MsgCode != (int)MSGCODE.successed) {
			return;
		}
		
		JSONObject productJson = rec["productlist"];
		InAppProducts = new string[productJson.Count];
		for( int i = 0 ; i < productJson.Count ; i++)
		{
			InAppProducts[i] = productJson[i].GetField("product_id").str;
			Product product = new Product();
			
			product.product_idx = (int)productJson[i].GetField("product_idx").n;
			product.product_id = productJson[i].GetField("product_id").str;
			product.product_cost = (int)productJson[i].GetField("product_cost").n;
			product.product_give_cash = (int)productJson[i].GetField("product_give_cash").n;
			product.product_bonus = (int)productJson[i].GetField("product_bonus").n;
			
			productList.Add( product );
		}
		
		GoogleIAB.queryInventory( InAppProducts );
	}
	
	/// 영수증을 확인을 위해 코루틴 함수에 전달하기 위한 Json을 생성한는 함수
	public IEnumerator PurchaseVerification(string jsonstring, string productId, PacketCallBack callback)
	{
		string udid = string.Empty;
		string user_id = string.Empty;
		
		WWWForm form = new WWWForm();
		
		string couponUserNo = "";
		
		if(string.Empty.Equals(couponUserNo)) {
			udid = "NULL_ADID_ANDROID_USER";
		} else {
			udid = couponUserNo;
		}
		
		form.AddField("json", jsonstring);
		form.AddField("user_id", user_id);
		form.AddField("udid", udid);
		form.AddField("serverType", "0");
		form.AddField("os", "1");
		
		WWW www = new WWW(BillingServerURL + "PurchaseVerification", form);

		yield return www;
		
		if(www.error!=null)
		{
			Debug.Log("PurchaseVerification Error : " + www.error);
			Debug.LogError("인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.");
			yield break;
		}
		
		string decodedstr = Regex.Unescape(www.text);
		callback(decodedstr, productId, jsonstring);
	}

	/// 영수증 확인
	private void PurchaseCallback(string packet, string productId, string originalJson)
	{
		JSONObject json = new JSONObject( packet );
		
		if( json == null ){
			Debug.LogError("Failed Result:" + packet);
			return;
		}
		
		MsgCode = int.Parse(GetJsonField(json, "msgcode"));
		Msg  = GetJsonField(json, "msg");
		
		if(MsgCode != (int)MSGCODE.successed){
			// 실패후 최초 3번 재시도.
			if(retryCount_OriginalJson < 3){
				StartCoroutine(PurchaseVerification(originalJson, productId, new PacketCallBack(PurchaseCallback)));
				retryCount_OriginalJson++;
			}
			return;
		}
		
		if(purchaseSucceedEvent != null) {
			Debug.LogError("purchaseSucceedEvent");
			purchaseSucceedEvent(productId);
		}
		
		// 아이템 지급최종!
		priceId = productId;
		retryCount = 1;
		GoogleIAB.consumeProduct(productId);
	}
	#endregion
}

// 상품 list저장
public class Product {
	private string mProduct_idx;
	private string mProduct_id;
	private string mProduct_cost;
	private string mProduct_give_cash;
	private string mProduct_bonus;
	
	public int product_idx {
		get { return int.Parse(mProduct_idx); }
		set { mProduct_idx = value.ToString(); }
	}
	public string product_id {
		get { return mProduct_id; }
		set { mProduct_id = value.ToString(); }
	}
	public int product_cost {
		get { return int.Parse(mProduct_cost); }
		set { mProduct_cost = value.ToString(); }
	}
	public int product_give_cash {
		get { return int.Parse(mProduct_give_cash); }
		set { mProduct_give_cash = value.ToString(); }
	}
	public int product_bonus {
		get { return int.Parse(mProduct_bonus); }
		set { mProduct_bonus = value.ToString(); }
	}
}
