/*
 * Fills two NGUI shop menus with one textured item per id, loading each texture from
 * Resources/Items/<id>. MakeMenu first destroys the menu's old children, then adds one item per
 * frame, so callers run it as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Inventory : MonoBehaviour
{
	private static Inventory m_Instance;
	
	public GameObject shopMenu;
	public GameObject shop3Menu;
	public int[] shopItems;
	public int[] shop3Items;
	
	public static Inventory Get()
	{
		if (m_Instance == null)
			m_Instance = (Inventory) Object.FindObjectOfType(typeof(Inventory));
		return m_Instance;
	}
	
	public Texture2D GetItemTex(int id)
	{
		return Resources.Load("Items/" + id) as Texture2D;
	}
	
	public IEnumerator MakeShopMenu()
	{
		return MakeMenu(shopMenu, shopItems);
	}
	
	public IEnumerator MakeShop3Menu()
	{
		return MakeMenu(shop3Menu, shop3Items);
	}
	
	private IEnumerator MakeMenu(GameObject menu, int[] items)
	{
		// The result also holds the menu's own Transform, which is kept; Destroy waits until frame
		// end, so old items linger this frame.
		foreach (Transform child in menu.GetComponentsInChildren(typeof(Transform)))
		{
			if (child != menu.transform)
				Destroy(child.gameObject);
		}
		foreach (int id in items)
		{
			GameObject item = NGUITools.AddChild(menu);
			item.name = id.ToString();
			((UITexture) item.AddComponent(typeof(UITexture))).mainTexture = GetItemTex(id);
			yield return null;
		}
	}
}
