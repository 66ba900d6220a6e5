/*
 * Gives a renderer its own copy of a template material and picks its main texture from Resources,
 * choosing the low or high resolution path by the current player type. Each property setter
 * rebuilds only when its value changes.
 */
using UnityEngine;

public class PlatformMaterial : MonoBehaviour 
{
	[SerializeField]
	public Material _materialTemplate;
	
	[SerializeField]
	string _lowResTexture = string.Empty;
	
	[SerializeField]
	string _hiResTexture = string.Empty;
	
	[SerializeField]
	int _lowResPlayers = 0;
	
	Material _mat;
		
	public Material materialTemplate 
	{
		get { return _materialTemplate; }
		set 
		{
			if(_materialTemplate != value)
			{
				_materialTemplate = value;
				// Drops the old copy so that UpdateRenderer clones the new template.
				DestroyImmediate(_mat);
				UpdateRenderer();				
			}
		}
	}
	
	public string lowResTexture 
	{
		get { return _lowResTexture; }
		set 
		{
			if(_lowResTexture != value)
			{
				_lowResTexture = value;
				UpdateRenderer();
			}
		}
	}
	
	public string hiResTexture 
	{
		get { return _hiResTexture; }
		set 
		{
			if(_hiResTexture != value)
			{
				_hiResTexture = value;
				UpdateRenderer();
			}
		}
	}
	
	public int lowResPlayers 
	{
		get { return _lowResPlayers; }
		set 
		{
			if(_lowResPlayers != value)
			{
				_lowResPlayers = value;
				UpdateRenderer();
			}
		}
	}
	
	public void UpdateRenderer()
	{
		if(_mat == null && _materialTemplate != null)
		{
			_mat = new Material(_materialTemplate);
			if(Application.isEditor)
			{
				_mat.hideFlags = HideFlags.HideAndDontSave;
			}
		}
		
		if(_mat != null)
		{
			// lowResPlayers is a bit mask indexed by player type. With a mask of 5 (bits 0 and 2),
			// type 2 gives 5 & 4 = 4 and loads the low resolution texture, while type 1 gives 5 &
			// 2 = 0 and loads the high one.
			if((lowResPlayers & (1 << (int)PlayerInfo.playerType)) != 0)
			{
				_mat.mainTexture = Resources.Load(lowResTexture, typeof(Texture2D)) as Texture2D;
				_mat.name = "LOWRES";
			}
			else
			{
				_mat.mainTexture = Resources.Load(hiResTexture, typeof(Texture2D)) as Texture2D;
				_mat.name = "FULLRES";
			}
			
			renderer.sharedMaterial = _mat;
		}
	}
	
	public void OnGameViewPresetChanged(int __width, int __height)
	{
		// lol, hack.
		renderer.hideFlags = HideFlags.HideAndDontSave;
		UpdateRenderer();
		renderer.hideFlags = HideFlags.None;
	}
	
	protected void Awake()
	{
		UpdateRenderer();
	}
}
