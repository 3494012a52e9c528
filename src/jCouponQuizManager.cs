/*
 * Redeems a coupon code through a chain of form posts. The code is normalized, and a coupon user
 * is registered first when no ID is saved. The code is then certified, sent as used and confirmed,
 * and each callback starts the next request only on its expected reply code. The final
 * confirmation saves the coupon flag, adds COUPON_GOLD, saves store item 2 and shows the reward
 * popup. Every step sends currentAnswer, so entering another code mid-chain changes what later
 * steps send. A network error ends the chain with no message.
 */
using UnityEngine;
using System.Collections;

using System.Text.RegularExpressions;
using System.Collections.Generic;
using PelraRa;
using PelraRa.Json;

public class jCouponQuizManager : Singleton<jCouponQuizManager>
{


    public UIInput input_Coupon;

    //퀴즈 정답인지 결과를 넘겨주는 콜백하는 델리게이트 함수
    public delegate void CouponCallBack(string packet);

    //쿠폰 회원가입 서버
    public static string ServerURL_Cert = "http://coupon.example/coupon/couponUs/excuteChkCoupon.ctv";
    public static string ServerURL_Check = "http://coupon.example/coupon/couponUs/excuteUseCoupon.ctv";
    public static string ServerURL_Confirm = "http://coupon.example/coupon/couponUs/excuteUseCouponConf.ctv";
    public static string ServerURL_Reg = "http://coupon.example/coupon/init/excuteGenerateUser.ctv";


    /// <summary>
    /// 쿠폰코드를 전달
    /// </summary>
    /// <param name="couponCode"></param>
    public void couponEnter(string couponCode)
    {
        checkAnswerAndReward(couponCode);

    }







    string currentAnswer = string.Empty;
    string currentCode = string.Empty;
    public IEnumerator regVerification()
    {
        WWWForm form = new WWWForm();
        form.AddField("packageNm", MessageSender1.PackageName);

        WWW www = new WWW(ServerURL_Reg, form);
        yield return www;

        Debug.Log("www.error : " + www.error);
        if (www.error != null)
            yield break;

        string text = www.text;
        // Regex.Unescape turns escape sequences in the reply into plain characters before it is
        // parsed as JSON.
        string encodeTxt = Regex.Unescape(text);

        PelraRa.Json.JSONObject json = new PelraRa.Json.JSONObject(encodeTxt);
        if (json == null)
        {
            Debug.LogError("Failed Result:" + encodeTxt);
            yield break;
        }

        string code_ = json.GetField("code").str;

        // Only reply code "Y" continues. Its "desc" field becomes the saved user ID that
        // PurchaseVerification then sends, and any other code ends the chain quietly.
        if (code_.Equals("Y"))
        {
            //쿠폰 사용자로 등록
            string id_ = json.GetField("desc").str;
            Debug.Log("유저아이디 생성 : " + id_);

            UserInfoManager.instance().setSaveCouponUserID(id_);

           

            // Resumes the certification step with the code normalized in checkAnswerAndReward.
            StartCoroutine(PurchaseVerification(ServerURL_Cert, currentAnswer, PurchaseCallback));
        }
    }

    private void checkAnswerAndReward(string answer)
    {
        
        // Dashes are stripped before the length check: "abcd-1234-ef" becomes "abcd1234ef" (10
        // characters) and passes. Any length of 10 or more takes the first branch, so it is
        // rebuilt as "abcd-1234-ef", with dashes after characters 4 and 8 wherever the input put
        // them.
        string couponCode = answer.Replace("-", string.Empty);
        if (couponCode.Length < 10)
        {
            PelraRaPlugin.Instance.showToast("쿠폰 코드가 올바르지 않습니다.");
            return;
        }

        string rCode = string.Empty;
        if (couponCode.Length > 8)
            rCode = couponCode.Substring(0, 4) + "-" + couponCode.Substring(4, 4) + "-" + couponCode.Substring(8, couponCode.Length - 8);
        else if (couponCode.Length > 4)
            rCode = couponCode.Substring(0, 4) + "-" + couponCode.Substring(4, couponCode.Length - 4);
        else
            rCode = couponCode;

        currentAnswer = rCode;

        Debug.LogError("사코 : " + currentAnswer);
        //쿠폰 회원가입의 유무에 따라 진행
        if (!UserInfoManager.instance().getSaveCouponUserID().Equals(string.Empty))
        {
            Debug.Log("아이디 있음 : " + UserInfoManager.instance().getSaveCouponUserID());
            StartCoroutine(PurchaseVerification(ServerURL_Cert, currentAnswer, PurchaseCallback));
        }
        else
        {
            Debug.Log("아이디 없음 : " + UserInfoManager.instance().getSaveCouponUserID());
            //쿠폰 회원가입이 되어있지 않은 경우 먼저 등록을 한 후에 진행
            StartCoroutine(regVerification());
        }
    }

    /// <summary>
    /// Posts the saved user ID, package name and code to url, adding certFlag=Y when isUsed, and
    /// passes the unescaped reply text to callback. On a network error the callback is never
    /// called.
    /// </summary>
    public IEnumerator PurchaseVerification(string url, string answer, CouponCallBack callback, bool isUsed = false)
    {
        WWWForm form = new WWWForm();

        string userId = UserInfoManager.instance().getSaveCouponUserID();
        form.AddField("userId", userId);
        form.AddField("packageNm", MessageSender1.PackageName);
        form.AddField("couponNum", answer);

        if (isUsed)
            form.AddField("certFlag", "Y");

        WWW www = new WWW(url, form);
        yield return www;

        Debug.Log("www.error : " + www.error);
        if (www.error != null)
            yield break;

        string text = www.text;

        string encodeTxt = Regex.Unescape(text); // 쿠폰검색
        callback(encodeTxt);
    }





    void PurchaseCallback(string packet)
    {
        Debug.LogError("Failed Result:" + packet);
        PelraRa.Json.JSONObject json = new PelraRa.Json.JSONObject(packet);
        if (json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        string code_ = json.GetField("code").str;

        // Both "NUC" and "CTBU" lead to the same use request; any other code stops the chain here.
        if (code_.Equals("NUC"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Check, currentAnswer, CheckCallback, true));
        }
        else if (code_.Equals("CTBU"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Check, currentAnswer, CheckCallback, true));
        }
    }

    void CheckCallback(string packet)
    {
        Debug.LogError("Failed Result:" + packet);
        PelraRa.Json.JSONObject json = new PelraRa.Json.JSONObject(packet);
        if (json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        string code_ = json.GetField("code").str;

        // Only "Y" moves on to the confirmation request.
        if (code_.Equals("Y"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Confirm, currentAnswer, ConfirmCallback));
        }
    }

    void ConfirmCallback(string packet)
    {
        Debug.LogError("Failed Result:" + packet);
        PelraRa.Json.JSONObject json = new PelraRa.Json.JSONObject(packet);
        if (json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        string code_ = json.GetField("code").str;

        // The reward is granted only here, after all three server steps have answered as expected.
        if (code_.Equals("Y"))
        {
            Debug.Log("쿠본 지급 보상");
            //계산 작업
            UserInfoManager.instance().setSaveCoupon(true);
            UserInfoManager.instance().setAddGold(Integers.COUPON_GOLD);
            UserInfoManager.instance().setSaveStoreItem(2, true);

            Base._instance.popupCounponReward();
            Base._instance.setSoundPlaySE("e_buy");
        }

    }

}
