/*
 * Keeps one ad object alive across scenes. On a device it creates a bottom banner and an
 * interstitial through Google Mobile Ads and activates an Android Java plugin in Start. Other
 * scripts reach it through the singleton Instance to show or hide the banner, show the
 * interstitial or open the offer wall. The public methods and the start, pause and destroy hooks
 * return at once in the editor, so ad objects exist only on device builds.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AD : SingletonMonoBehaviour<AD> {
	
	BannerView bannerView = null;
	/// <summary>
	/// Replaced by a new instance each time a closed interstitial no longer reports loaded.
	/// </summary>
	InterstitialAd interstitial ;
	/// <summary>
	/// When true, AdRequestCreate adds the listed test devices to every request.
	/// </summary>
	private bool isTestMode = false ;
	
	// AndroidのJavaクラスの取得
	AndroidJavaClass plugin;
	/// <summary>
	/// These Java references are filled by GamefeatSetup and fetched again on each resume.
	/// </summary>
	AndroidJavaClass unityPlayer;
	AndroidJavaObject activity;
	
	string adUnitInterstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID" ;
	
	
	void Awake() {
		//このScriptは「アタッチされているゲームオブジェクトを破壊」しないとは ここに記載
		if( this != SingletonMonoBehaviour<AD>.Instance ) {
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
	}
	
	void OnDestroy ()
	{
		// No ads are created in the editor, so there is nothing to release.
		if ( Application.isEditor ) {
			return ;
		}
		
		//広告の削除
		if ( bannerView != null ) {
			bannerView.Destroy() ;
		}
		if ( interstitial != null ) {
			interstitial.Destroy() ;
		}
	}
	
	void Start ()
	{
		if ( Application.isEditor ) {
			return ;
		}
		
		//バナー
		RequestBanner() ;
		//インタースティシャル
		RequestInterstitial();
		//GameFeatSetup
		GamefeatSetup();
	}
	
	//インタースティシャル表示
	public void InterstitialShow()
	{
		if ( Application.isEditor ) {
			return ;
		}
		// A call made before loading finishes does nothing.
		if( interstitial.IsLoaded() ) 
		interstitial.Show();
	}
	
	//バナー表示
	public void BannerShow()
	{
		if ( Application.isEditor ) {
			return ;
		}
		bannerView.Show();
	}
	
	//バナー非表示
	public void BannerHide()
	{
		if ( Application.isEditor ) {
			return ;
		}
		bannerView.Hide();
	}
	
	private void RequestBanner() {
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID" ;	//バナー
		// Create a 320x50 banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom );
		// Both ad types build their request through AdRequestCreate, so test mode applies to each.
		bannerView.LoadAd( AdRequestCreate() ) ;
	}
	
	//インタースティシャルのリクエスト
	private void RequestInterstitial() {
		interstitial = new InterstitialAd(adUnitInterstitialId);
		// Each new instance needs the handler, because RequestInterstitial is also how a used ad
		// is replaced.
		interstitial.AdClosed += interstitial_AdClosed ;
		interstitial.LoadAd( AdRequestCreate() ) ;
	}
	
	
	//広告リクエスト生成
	private AdRequest AdRequestCreate() 
	{
		//テスト中 
		if ( isTestMode ) {
			return new AdRequest.Builder()
				.AddTestDevice("YOUR_TEST_DEVICE_ID_1")	//GalaxyS
				.AddTestDevice("YOUR_TEST_DEVICE_ID_2")	//Nexus7
				.Build();
		} else {
			return new AdRequest.Builder()
				.Build();
		}
	}
	
	
	
	//インタースティシャル用のコールバック
	void interstitial_AdClosed (object sender, EventArgs e)
	{
		// A shown and closed ad stops reporting loaded, so it is destroyed and a fresh one is
		// requested for the next InterstitialShow.
		if( !interstitial.IsLoaded() ) {
			interstitial.Destroy() ;
			RequestInterstitial() ;
		}
	}
	
	
	//オファーウォール表示
	public void ShowOffarWall() {
		
		if ( Application.isEditor ) {
			return ;
		}
		GamefeatShowOfferWall() ;
	}
	
	//ギャムフィートセットアップ
	void GamefeatSetup (){
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		plugin.CallStatic("activateGF",activity,false,false,false);
	}
	
	void OnApplicationPause(bool pauseStatus)  {
		
		if ( Application.isEditor ) {
			return ;
		}
		// Only on resume (pauseStatus false) is the plugin activated again, with the same
		// arguments as GamefeatSetup.
		if(!pauseStatus){
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
			plugin.CallStatic("activateGF",activity,false,false,false); 
		}
	}
	
	//ギャムフィートオファーウオール表示
	void GamefeatShowOfferWall (){
		// Builds its own local Java references on each call instead of using the cached fields.
		AndroidJavaObject offerWallController =  new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		AndroidJavaObject currentActivity  = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		offerWallController.Call("show",currentActivity);
	}
	
}
