// Stand-in for NGUI's widgets and small components (no renderer): they hold the values the game sets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
	string mNormalSprite = "";
	// The button's sprite shows the normal sprite at once; scripts read it back from the UISprite.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; UISprite s = GetComponent<UISprite>(); if (s != null) s.spriteName = value; }
	}
	public Sprite normalSprite2D;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
}

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;
}

public class AnimatedColor : MonoBehaviour
{
	public Color color = Color.white;
}

// Shows frames[] one after another on the object's UI2DSprite, looping.
public class UI2DSpriteAnimation : MonoBehaviour
{
	public Sprite[] frames;
	public int framesPerSecond = 20;
	float mTime;
	int mIndex;

	public void Play()
	{
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mTime = 0f;
		mIndex = 0;
		Show();
	}

	void Update()
	{
		if (frames == null || frames.Length == 0 || framesPerSecond <= 0)
			return;
		mTime += Time.deltaTime;
		float step = 1f / framesPerSecond;
		while (mTime >= step)
		{
			mTime -= step;
			mIndex = (mIndex + 1) % frames.Length;
		}
		Show();
	}

	void Show()
	{
		UI2DSprite sprite = GetComponent<UI2DSprite>();
		if (sprite != null && frames != null && mIndex < frames.Length)
			sprite.sprite2D = frames[mIndex];
	}
}
