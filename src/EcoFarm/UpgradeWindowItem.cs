using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.library;

namespace EcoFarm
{
public class UpgradeWindowItem : MonoBehaviour
{
	[SerializeField] Text _title;
	[SerializeField] Text _desctiption;
	[SerializeField] GameObject _waterBack;
	[SerializeField] GameObject _grassBack;
	[SerializeField] ShopAssetIcon _itemImage;
	
	/// <summary>
	/// Picks the background by number: 1 shows only the grass backdrop, 2 shows only the water
	/// backdrop, and any other value hides both.
	/// </summary>
	public void SetBack(int n)
	{
		_waterBack.SetActive( n == 2 );
		_grassBack.SetActive( n == 1 );
	}

	public string Text
	{
		set
		{
			_title.text = value;
		}
	}

	public string Description
	{
		set
		{
			_desctiption.text = value;
		}
	}

	public LibraryItem Sprite
	{
		set
		{
			_itemImage.Load(value);
			// Every assignment sets the icon offset to (0, -100), shifting the image downward.
			_itemImage.Offset = Vector2.down * 100;
		}
	}
}
}
