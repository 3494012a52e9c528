/*
 * Drives the ad library from a scene: Start sets its domain, orientation and canvas size and
 * starts plugin initialization. The init callback then requests the front and icon ads and the
 * main banner. The Escape key toggles the end panel, and the public methods request each ad type
 * or switch domain and orientation.
 */
using UnityEngine;

public class BC21ADLibSample : MonoBehaviour
{
    void Start()
    {
        BC21ADLib.Init(BC21ADLib.Domain._21G, BC21ADLib.Orientation.portrait, new Vector2(720, 1280));
        BecomeAdPlugin.Instance.initAd("YOUR_APP_CODE", "YOUR_APP_KEY", BecomeAdPlugin.DOMAIN_7DAY);
    }

    void Update()
    {
        // Back button requests the end ad
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            // A second press while the end panel is open closes it, because ReqADEnd toggles.
            BC21ADLib.ReqADEnd();
        }
    }

    void OnEnable() {
        // Paired with OnDisable, so a disabled object gets no callback.
        BecomeAdPlugin.InitAdComplete += initAdComplete;
    }

    void OnDisable() {
        BecomeAdPlugin.InitAdComplete -= initAdComplete;
    }

    private void initAdComplete (bool flag) {
        if (flag == true) {
            // 하단 베너 특정 씬 별로 출력방식 예제
            // 반드시 initAd 호출 후 AD_Domain에 도달한 후 사용하기 바랍니다.
            // 전면 광고 출력 이후에 showBannerMain 호출요
            if (BecomeAdPlugin.Instance.isInitSuccess) {
                BC21ADLib.ReqADFront (ClosedAdFrontDel);
                BC21ADLib.ReqADIcon();
            }

            BecomeAdPlugin.Instance.showBannerMain(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
        }
    }

    /// <summary>
    /// 전면 광고 닫힘 콜백. delegate로 전달하여 전면광고 출력 후 실행 합니다.
    /// </summary>
    void ClosedAdFrontDel () {
        bool isOnBannerAtMain = true;

        if (isOnBannerAtMain) {
            BecomeAdPlugin.Instance.showBannerMain(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
        } else {
            BecomeAdPlugin.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
        }
    }

    public void InitDomain(int domain)
    {
        BC21ADLib.domain = (BC21ADLib.Domain)domain;
    }

    public void InitOri(int ori)
    {
        BC21ADLib.orientation = (BC21ADLib.Orientation)ori;
        // 0 means portrait with a 720x1280 canvas; any other value means landscape with 1280x720.
        if (ori == 0)   BC21ADLib.Cs.referenceResolution = new Vector2(720, 1280);// キャンバスの解像度
        else           BC21ADLib.Cs.referenceResolution = new Vector2(1280, 720);// キャンバスの解像度
    }

    public void Front()
    {
        BC21ADLib.ReqADFront (ClosedAdFrontDel);
    }

    public void Mid()
    {
        BC21ADLib.ReqADMid(BC21ADLib.AniType.position);
    }

    public void Mid4AniPos()
    {
        BC21ADLib.ReqADMid(BC21ADLib.AniType.position);
    }

    public void Mid4AniScale()
    {
        BC21ADLib.ReqADMid(BC21ADLib.AniType.scale);
    }

    public void Icon()
    {
        BC21ADLib.ReqADIcon();
    }

    public void IconInGame()
    {
        BC21ADLib.ReqADIngameIcon(new Vector2(-280, 560));
    }

    public void EndPort()
    {
        // The orientation must be set before ReqADEnd, which picks the panel by it.
        BC21ADLib.orientation = BC21ADLib.Orientation.portrait;
        BC21ADLib.Cs.referenceResolution = new Vector2(720, 1280);// キャンバスの解像度
        BC21ADLib.ReqADEnd();
    }

    public void EndLand()
    {
        BC21ADLib.orientation = BC21ADLib.Orientation.landscape;
        BC21ADLib.Cs.referenceResolution = new Vector2(1280, 720);// キャンバスの解像度
        BC21ADLib.ReqADEnd();
    }

    public void HideAD()
    {
        BC21ADLib.HideADIcon();
    }
}
