// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite that keeps the sprite name, colour, scale and sorting order set on it (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		LowerLeft,
		LowerCenter,
		LowerRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		UpperLeft,
		UpperCenter,
		UpperRight,
	}

	tk2dSpriteCollectionData collection = null;
	[SerializeField] string _spriteName = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] int renderLayer = 0;

	// No sprite collection is loaded, so ids are handed out by name, the same name always getting the same id.
	static readonly List<string> s_Names = new List<string>();
	static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

	static int IdOf(string name)
	{
		lock (s_Names)
		{
			int id;
			if (!s_Ids.TryGetValue(name, out id))
			{
				id = s_Names.Count;
				s_Names.Add(name);
				s_Ids[name] = id;
			}
			return id;
		}
	}

	public void SetSprite(string spriteName)
	{
		_spriteName = spriteName ?? "";
	}

	/// <summary>Switches to the sprite of that name in another collection.</summary>
	public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		collection = newCollection;
		SetSprite(spriteName);
	}

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
	}

	public void SetSprite(int newSpriteId)
	{
		lock (s_Names)
			_spriteName = (newSpriteId >= 0 && newSpriteId < s_Names.Count) ? s_Names[newSpriteId] : "";
	}

	public int spriteId
	{
		get { return IdOf(_spriteName); }
		set { SetSprite(value); }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return new tk2dSpriteDefinition(_spriteName); }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public int SortingOrder
	{
		get { return renderLayer; }
		set { renderLayer = value; }
	}
}

/// <summary>The name of the sprite a tk2dBaseSprite shows.</summary>
public class tk2dSpriteDefinition
{
	public string name;

	public tk2dSpriteDefinition(string name)
	{
		this.name = name;
	}
}
