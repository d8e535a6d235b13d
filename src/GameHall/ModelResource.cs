/*
 * Wraps the download of one model GameObject. The constructor records its metadata and checks
 * whether this URL and version are already cached. Init creates a GameObject download on pipe P2
 * and stores it as the base downloader. After the download, PostProcess either keeps the object
 * inactive and hands it once to callback, or unloads and clears it. Unload releases the
 * downloader, or destroys its assets when forced.
 */
using System;
using UnityEngine;

namespace GameHall
{
public class ModelResource : AbstractDownloadableResources {

	#region Public Params
	public Action<GameObject> callback;
	#endregion

	#region Private Params
	private GameObject					_go;

	private int							_id;
	private string						_name;
	private string						_url;
	private int							_version;
	private ModelType					_type;

	private bool						_isCached;
	private bool						_isStatic;

	private GameObjectDownloader		_goDownloader;
	#endregion

	public ModelResource(int id, string name, string path, int version, bool isStatic, int type)
		: base(id, name)
	{
		_id			= id;
		_name		= name;
		_url		= path;
		_version	= version;
		_type		= (ModelType) type;
		// The cache check uses Entry.getpath joined to the stored URL and this version.
		_isCached	= CachingMng.IsVersionCached(Entry.getpath + _url, version);
		_isStatic	= isStatic;
	}

	#region Override Params
	protected override void Init()
	{
		_goDownloader = DownloadManager.instance.NewGameObjectDownload(DownloadManager.Pipe.P2, _name, _url, _version);
		_downloader	= _goDownloader;
	}

	protected override void ReInit ()
	{
		// Does nothing until the download has finished, so _go is read only from a completed
		// downloader.
		if(!isDone) return;

		_go = _goDownloader.Get();
		
		_go.name = _name;
		// Reparenting under Main's common object keeps the inactive model inside the scene
		// hierarchy.
		_go.transform.parent = Main.instance.common.transform;
		_go.SetActive(false);

		if (_finish != null)
			_finish(_name);
	}
	
	public GameObject Object
	{
		get
		{
			return _go;
		}
	}
	
	protected override void PostProcess ()
	{
		// Static models, or those flagged with _load, are kept; every other model is unloaded with
		// force and cleared.
		if(_isStatic || _load)
		{
			_go						= _goDownloader.Get();
			_go.name				= _name;
			_go.SetActive(false);
			_isCached				= true;
			_downloader.Unload(false);
			if(callback != null)
			{
				callback(_go);
				// Cleared after the call, so each assigned callback fires at most once.
				callback = null;
			}
		}
		else
		{
			_downloader.Unload(true);
			Clear();
		}

		if (_finish != null)
			_finish(_name);
	}
	#endregion

	public void Unload(bool force)
	{
		if(_downloader != null)
		{
			// A finished download is unloaded and unused assets are released. An unfinished one
			// only has its assets destroyed when force is set, and is otherwise left alone.
			if(_downloader.IsDone())
			{
				try
				{
					// Errors from unloading are swallowed, so Clear and the asset release still
					// run.
					_downloader.Unload(force);
				}
				catch (Exception)
				{
				}

				if (force)
				{
					Clear();
				}
				
				Resources.UnloadUnusedAssets();
			}
			else if(force)
			{
				_downloader.DestroyAssets();
			}
		}
	}
	
	public int ID
	{
		get
		{
			return _id;
		}
	}
	
	public string Name
	{
		get
		{
			return _name;
		}
	}
	
	public string Url
	{
		get
		{
			return _url;
		}
	}
	
	public int Version
	{
		get
		{
			return _version;
		}
	}
	
	public ModelType Type
	{
		get
		{
			return _type;
		}
	}

	public bool IsCached
	{
		get
		{
			return _isCached;
		}
		set 
		{
			_isCached = value;
		}
	}

	public AbstractDownloader DownLoader
	{
		get
		{
			return _downloader as AbstractDownloader;
		}
	}
	
	public bool IsStatic
	{
		get
		{
			return _isStatic;
		}
	}
}
}
