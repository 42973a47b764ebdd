using com.evvidor.bigfarm.field;
using FENLEDEX.tools;
using UnityEngine;

/// <summary>
/// Root component of a field object's prefab: ties the instantiated picture to its field object
/// and passes outline, alpha, material and animation switches on to the picture's sprite renderers.
/// Renderer 0 is the one whose sorting order picks the object under the pointer.
/// </summary>
public class VisualFieldObject : MonoBehaviour
{
	public GameFieldObject gameFieldObject;

	private SpriteRenderer[] _renderers;

	private SpriteRenderer[] renderers
	{
		get
		{
			if (_renderers == null)
			{
				_renderers = GetComponentsInChildren<SpriteRenderer>(true);
			}
			return _renderers;
		}
	}

	public int numOfRenderers
	{
		get { return renderers.Length; }
	}

	public SpriteRenderer GetSpriteRendererByIdx(int idx)
	{
		return renderers[idx];
	}

	public bool animatorEnabled
	{
		set
		{
			foreach (var animator in GetComponentsInChildren<Animator>(true))
			{
				animator.enabled = value;
			}
		}
	}

	/// <summary>
	/// An empty key removes the outline colour.
	/// </summary>
	public void SetOutline(string key)
	{
		foreach (var spriteRenderer in renderers)
		{
			var outline = spriteRenderer.gameObject.GetComponent<Outline2D>();
			if (string.IsNullOrEmpty(key))
			{
				if (outline != null)
				{
					outline.Kill();
				}
				continue;
			}
			if (outline == null)
			{
				outline = spriteRenderer.gameObject.AddComponent<Outline2D>();
			}
			outline.ChangeMainColor(key);
		}
	}

	public void SetAlpha(float alpha)
	{
		foreach (var spriteRenderer in renderers)
		{
			var color = spriteRenderer.color;
			color.a = alpha;
			spriteRenderer.color = color;
		}
	}

	/// <summary>
	/// A null material leaves the renderers' own.
	/// </summary>
	public void SetMaterial(Material material)
	{
		if (material == null)
		{
			return;
		}
		foreach (var spriteRenderer in renderers)
		{
			spriteRenderer.material = material;
		}
	}
}
