/*
 * Wraps a TextMesh created from a prefab as a child of this object, set up from the inspector
 * fields in Awake. When textFromLocal is set, the Text setter treats its value as a locale ID. In
 * every case it then rescales, repositions and optionally wraps the mesh. Recreate destroys the
 * mesh and builds it again.
 */
using UnityEngine;

public class TextLabel : MonoBehaviour
{
	private GameObject buttonText;

	private StringSizePair local;

	public string text = string.Empty;

	public int characterSize = 28;

	public bool textFromLocal;

	public Material material;

	public Font font;

	public Vector2 position = new Vector2(0f, 0f);

	public string textMeshPrefab = "Prefabs/ButtonText";

	public Color color = new Color(1f, 1f, 1f, 1f);

	public bool WrapText;

	public float MaxWidth;

	public TextMesh textMesh { get; private set; }

	private float LocalizationSize()
	{
		if (textFromLocal)
		{
			return local.FontScale();
		}
		// Without localization, characterSize acts as a percentage: the default 28 gives a scale
		// of 0.28.
		return (float)characterSize / 100f;
	}

	private void InvalidateTextWrapping()
	{
		if (WrapText)
		{
			StringUtils.WrapText(textMesh, MaxWidth);
		}
	}

	private void RepositionAndResize()
	{
		float scale = LocalizationSize();
		buttonText.transform.localScale = new Vector3(scale, scale, 1f);
		buttonText.transform.localPosition = new Vector3(position.x, position.y, 0f);
		InvalidateTextWrapping();
	}

	public string Text
	{
		get
		{
			return textMesh.text;
		}
		set
		{
			if (textFromLocal)
			{
				// The looked-up entry is kept so LocalizationSize can use its font scale.
				local = LocalizationManager.GetInstance().GetLocalizedText(value);
				textMesh.text = local.str;
			}
			else
			{
				textMesh.text = value;
			}
			RepositionAndResize();
		}
	}

	public Color Color
	{
		get
		{
			return color;
		}
		set
		{
			color = value;
			textMesh.renderer.material.color = color;
		}
	}

	public bool TextFromLocal
	{
		get
		{
			return textFromLocal;
		}
		set
		{
			textFromLocal = value;
		}
	}

	public bool Disabled
	{
		set
		{
			if (textMesh != null)
			{
				if (value)
				{
					// Disabled shows a grey equal to the stored color's weighted luminance, so
					// pure red gives 0.3. The stored color is left untouched and is restored when
					// the label is re-enabled.
					Vector3 rgb = new Vector3(color.r, color.g, color.b);
					Vector3 luminanceWeights = new Vector3(0.3f, 0.59f, 0.11f);
					float luminance = Vector3.Dot(rgb, luminanceWeights);
					textMesh.renderer.material.color = new Color(luminance, luminance, luminance, color.a);
				}
				else
				{
					textMesh.renderer.material.color = color;
				}
			}
		}
	}

	public bool Visible
	{
		set
		{
			textMesh.gameObject.active = value;
		}
	}

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		buttonText = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>(textMeshPrefab)) as GameObject;
		textMesh = buttonText.GetComponent<TextMesh>();
		textMesh.renderer.material = material;
		textMesh.renderer.material.color = color;
		textMesh.font = font;
		buttonText.transform.parent = base.gameObject.transform;
		textMesh.gameObject.layer = buttonText.layer;
		// Going through the Text setter applies localization, scale, position and wrapping to the
		// initial text.
		Text = text;
	}

	public void Recreate()
	{
		if (buttonText != null)
		{
			UnityEngine.Object.Destroy(buttonText);
		}
		Init();
	}
}
