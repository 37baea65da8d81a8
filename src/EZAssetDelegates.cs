/*
 * Delegate signatures for loading assets by path and type, getting an asset's path, and mapping
 * between paths and GUIDs.
 */
using UnityEngine;
using System;

public delegate UnityEngine.Object AssetLoaderDelegate(string path, Type type);

public delegate UnityEngine.Object LoadAssetDelegate(string path, Type type);

public delegate string GetAssetPathDelegate(UnityEngine.Object asset);

public delegate string GUIDFromPathDelegate(string guid);

public delegate string PathFromGUIDDelegate(string path);
