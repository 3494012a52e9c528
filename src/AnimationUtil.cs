using UnityEngine;

/// <summary>
/// Popup open / close tweens (NGUI). The callback runs once when the tween ends.
/// </summary>
public class AnimationUtil
{
	// 팝업 열기 : 투명 -> 불투명 (닫을 때 줄인 크기는 되돌림)
	public static void PopupAlphaIn(GameObject target, EventDelegate.Callback callback, float duration = 1f)
	{
		target.transform.localScale = Vector3.one;
		TweenAlpha tween = TweenAlpha.Begin(target, duration, 1f);
		tween.from = 0f;
		setFinished(tween, callback);
	}

	// 팝업 닫기 : 불투명 -> 투명
	public static void PopupAlphaOut(GameObject target, EventDelegate.Callback callback, float duration = 0.1f)
	{
		setFinished(TweenAlpha.Begin(target, duration, 0f), callback);
	}

	// 팝업 닫기 : 크기 줄이기
	public static void PopupScaleOut(GameObject target, EventDelegate.Callback callback, float duration = 0.1f)
	{
		setFinished(TweenScale.Begin(target, duration, new Vector3(0.1f, 0.1f, 0.1f)), callback);
	}

	// 같은 오브젝트의 트윈은 재사용되므로 이전 콜백은 지움
	private static void setFinished(UITweener tween, EventDelegate.Callback callback)
	{
		tween.onFinished.Clear();
		if (callback != null)
		{
			tween.onFinished.Add(new EventDelegate(callback));
		}
	}
}
