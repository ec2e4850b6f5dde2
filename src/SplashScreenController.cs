using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplashScreenController : MonoBehaviour
{
	/// <summary>
	/// Serialized list of splash screen gameobjects.
	/// </summary>
	[SerializeField]
	private List<GameObject> splashScreenObjects;

	/// <summary>
	/// Serialized list of splash screen images.
	/// </summary>
	[SerializeField]
	private List<Image> splashScreenImages;

	/// <summary>
	/// Serialized list of splash screen images transforms.
	/// </summary>
	[SerializeField]
	private List<RectTransform> splashScreenTransforms;

	/// <summary>
	/// Serialized count of splash screens.
	/// </summary>
	[SerializeField]
	private int splashScreenCount;

	/// <summary>
	/// Serialized data for current splash screen.
	/// </summary>
	[SerializeField]
	private int currentSplashScreen;

	/// <summary>
	/// Serialized data for controller.
	/// </summary>
	[SerializeField]
	private bool initialized;

	#region Properties

	/// <summary>
	/// List property of splash screen gameobjects.
	/// </summary>
	public List<GameObject> SplashScreenObjects
	{
		get
		{
			return this.splashScreenObjects;
		}
		set
		{
			this.splashScreenObjects = value;
		}
	}

	/// <summary>
	/// List property of splash screen images.
	/// </summary>
	public List<Image> SplashScreenImages
	{
		get
		{
			return this.splashScreenImages;
		}
		set
		{
			this.splashScreenImages = value;
		}
	}

	/// <summary>
	/// List property of splash screen images transforms.
	/// </summary>
	public List<RectTransform> SplashScreenTransfroms
	{
		get
		{
			return this.splashScreenTransforms;
		}
		set
		{
			this.splashScreenTransforms = value;
		}
	}

	/// <summary>
	/// Count property of splash screens.
	/// </summary>
	public int SplashScreenCount
	{
		get
		{
			return this.splashScreenCount;
		}
		set
		{
			this.splashScreenCount = value;
		}
	}

	/// <summary>
	/// Current property of splash screen.
	/// </summary>
	public int CurrentSplashScreen
	{
		get
		{
			return this.currentSplashScreen;
		}
		set
		{
			this.currentSplashScreen = value;
		}
	}

	/// <summary>
	/// Initialized property controller.
	/// </summary>
	public bool Initialized
	{
		get
		{
			return this.initialized;
		}
		set
		{
			this.initialized = value;
		}
	}
	#endregion

	/// <summary>
	/// Initialize splash screen controller.
	/// </summary>
	public void Initialize()
	{
		StartCoroutine(ShowSplashScreens());
	}

	/// <summary>
	/// Uptadate method of splash screen controller.
	/// </summary>
	private void Update()
	{
		// Go to another splash screen
		if (Input.anyKeyDown && this.Initialized)
		{
			StopAllCoroutines();
			StartCoroutine(NextSplash());
		}
	}

	/// <summary>
	/// Show splash screens.
	/// </summary>
	/// <returns></returns>
	private IEnumerator ShowSplashScreens()
	{
		// If user logos directory exists (only works in PC!!!)
#if UNITY_STANDALONE
        if (System.IO.Directory.Exists(Application.dataPath + "/../logo"))
		{
			int count = 0;

			// Apply every existing logo
			for (int i = 0; i < this.SplashScreenImages.Count; i++)
			{
				int j = i + 1;
				string pngPath = Application.dataPath + "/../logo/" + j + ".png";
				string jpgPath = Application.dataPath + "/../logo/" + j + ".jpg";

				var _logoPath = "";

				if (System.IO.File.Exists(pngPath))
				{
					_logoPath = pngPath;
				}
				else if (System.IO.File.Exists(jpgPath))
				{
					_logoPath = jpgPath;
				}

				if (_logoPath != "")
				{
					WWW www = new WWW("file:///" + _logoPath);

					yield return www;

					splashScreenImages[i].sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0f, 0f), 10f);
					splashScreenTransforms[i].sizeDelta = new Vector2(www.texture.width, www.texture.height);
					www.Dispose();

					count++;
				}
			}

			// Without a numbered logo the splash screens keep their own images.
			if (count > 0)
			{
				this.SplashScreenCount = count;
			}

			StartCoroutine(SetSplash(this.CurrentSplashScreen));
		}


		else if (System.IO.Directory.Exists(Application.dataPath + "/Resources/logo/"))
		{
			int count = 0;

			// Apply every existing logo
			for (int i = 0; i < this.SplashScreenImages.Count; i++)
			{
				int j = i + 1;
				string pngPath = Application.dataPath + "/Resources/logo/" + j + ".png";
				string jpgPath = Application.dataPath + "/Resources/logo/" + j + ".jpg";

				var _logoPath = "";

				if (System.IO.File.Exists(pngPath))
				{
					_logoPath = pngPath;
				}
				else if (System.IO.File.Exists(jpgPath))
				{
					_logoPath = jpgPath;
				}

				if (_logoPath != "")
				{
					WWW www = new WWW("file:///" + _logoPath);

					yield return www;

					splashScreenImages[i].sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0f, 0f), 10f);
					splashScreenTransforms[i].sizeDelta = new Vector2(www.texture.width, www.texture.height);
					www.Dispose();

					count++;
				}
			}

			// Without a numbered logo the splash screens keep their own images.
			if (count > 0)
			{
				this.SplashScreenCount = count;
			}

			StartCoroutine(SetSplash(this.CurrentSplashScreen));
		}
		else
		{
			StartCoroutine(SetSplash(this.CurrentSplashScreen));
		}
#else
        StartCoroutine(SetSplash(this.CurrentSplashScreen));
#endif
        this.Initialized = true;

		yield break;
	}

	/// <summary>
	/// Jump to next splash screen.
	/// </summary>
	/// <returns></returns>
	private IEnumerator NextSplash()
	{
		this.CurrentSplashScreen++;

		// If show all splash screen
		if (this.CurrentSplashScreen < this.SplashScreenCount)
		{
			StartCoroutine(SetSplash(this.CurrentSplashScreen));

			yield return null;
		}
		else
		{
			for (int i = 0; i < this.SplashScreenCount; i++)
			{
				this.SplashScreenObjects[i].SetActive(false);
			}

			this.enabled = false;

			LoaderController.Instance.SplashScreenReady = true;
		}

		yield break;
	}

	/// <summary>
	/// Enable target splash screen.
	/// </summary>
	/// <param name="value">Target splash screen index.</param>
	/// <returns></returns>
	private IEnumerator SetSplash(int value)
	{
		for (int i = 0; i < this.SplashScreenCount; i++)
		{
			this.SplashScreenObjects[i].SetActive(false);
		}

		this.SplashScreenObjects[value].SetActive(true);

		yield return new WaitForSeconds(3.75f);

		StartCoroutine(NextSplash());

		yield break;
	}
}
