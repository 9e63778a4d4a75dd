/*
 * Loads Unity resources by trying each platform asset prefix in turn, with an optional cache keyed
 * by path and shared by all callers. Load checks the cache first and stores successful results
 * only while CacheEnabled is true. PreLoad reads line-separated asset paths from config text
 * assets, loads each through Load, and hands the result to a per-type hook; only audio clips get
 * extra work, through AudioManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetLoader {
	/// <summary>
	/// ForceRead looks up the asset's exact runtime type, so a subclass or any unlisted type throws
	/// KeyNotFoundException.
	/// </summary>
	private static readonly Dictionary< Type, ForceReadDelegate > mObjectTypesToConsider;
	private static Dictionary< string, UnityEngine.Object > mResourceCache;

	public static IEnumerable< string > CachedList {
		// Returns the live key view, so it changes with later loads and with ClearCache.
		get { return mResourceCache.Keys; }
	}
	
	public static bool CacheEnabled { get; set; }

	static AssetLoader() {
		var dictionary = new Dictionary< Type, ForceReadDelegate >();
		
		dictionary.Add( typeof( GameObject ), new ForceReadDelegate( ForceReadNone ) );
		dictionary.Add( typeof( Texture2D ), new ForceReadDelegate( ForceReadNone ) );
		dictionary.Add( typeof( Texture ), new ForceReadDelegate( ForceReadNone ) );
		dictionary.Add( typeof( Material ), new ForceReadDelegate( ForceReadNone ) );
		dictionary.Add( typeof( AudioClip ), new ForceReadDelegate( ForceReadAudioClip ) );
		dictionary.Add( typeof( TextAsset ), new ForceReadDelegate( ForceReadNone ) );
		dictionary.Add( typeof( Font ), new ForceReadDelegate( ForceReadNone ) );
		dictionary.Add( typeof( RenderTexture ), new ForceReadDelegate( ForceReadNone ) );
		
		mObjectTypesToConsider = dictionary;

		mResourceCache = new Dictionary< string, UnityEngine.Object >();
	}
	
	public static void PreLoadCommon() {
		// The list file goes through LoadUncached, so it never enters the cache itself.
		var file = LoadUncached< TextAsset >("Configs/PreLoad/Common");
		
		if( file == null ) {
			return;
		}
		
		// Splitting on both CR and LF turns each CRLF ending into an empty entry, which PreLoad
		// drops after trimming.
		PreLoad( file.text.Split( '\n', '\r' ) );
	}
	
	public static void PreLoad( int level ) {
		var file = LoadUncached< TextAsset >("Configs/PreLoad/" + level);
		
		if( file == null ) {
			return;
		}
		
		PreLoad( file.text.Split( '\n', '\r' ) );
	}
	
	public static void PreLoad( IEnumerable< string > assets ) {
		if( !CacheEnabled ) {
			Debug.LogWarning( "Trying to preload assets but caching is disabled!" );
		}
		
		foreach( var assetpath in assets ) {
			var trimmedAssetPath = assetpath.Trim();
			if( trimmedAssetPath.Length > 0 ) {
				// A path that fails to load is skipped so the remaining assets still preload.
				var asset = Load< UnityEngine.Object >( trimmedAssetPath );
				if( asset != null ) {
					ForceRead( asset, trimmedAssetPath );
				}
			}
		}
	}
	
	public static void ClearCache() {
		mResourceCache.Clear();
	}
	
	public static T Load< T >( string assetpath ) where T : UnityEngine.Object {
		if( mResourceCache.ContainsKey( assetpath ) ) {
			// The cache is read even while CacheEnabled is false; an entry stored under another
			// type comes back null from the as cast.
			return mResourceCache[ assetpath ] as T;
		}
		
		var result = LoadUncached< T >( assetpath );
		
		if( result == null ) {
			return null;
		}
		
		if( CacheEnabled ) {
			mResourceCache[ assetpath ] = result;
		}
		
		return result;
	}
	
	private static T LoadUncached< T >( string assetpath ) where T : UnityEngine.Object {
		T res = null;
		
		// Prefixes are tried in order and the first hit wins, so a path present under two prefixes
		// loads from the earlier one.
		foreach( var p in PlatformConfig.AssetPrefix ) {
			var path = p + '/' + assetpath;
			res = Resources.Load( path, typeof( T ) ) as T;
			
			if( res != null ) {
				return res;
			}
		}
		
		return res;
	}
	
	private delegate void ForceReadDelegate( UnityEngine.Object obj, string assetpath );
	
	private static void ForceRead( UnityEngine.Object asset, string assetpath ) {
		mObjectTypesToConsider[ asset.GetType() ]( asset, assetpath );
	}
	
	private static void ForceReadNone( UnityEngine.Object asset, string assetpath ) {}
	
	private static void ForceReadAudioClip( UnityEngine.Object asset, string assetpath ) {
		AudioManager.OnAudioClipPreloaded( asset as AudioClip, assetpath );
	}
}
