// Stand-in for Unity's UnityEngine.LayerMask: a bit mask of layers, converting to and from int, with a fixed layer-name table.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers; src names no other layer.
		private static readonly string[] layerNames = BuildLayerNames();

		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= layerNames.Length)
			{
				return "";
			}
			return layerNames[layer] ?? "";
		}

		/// <summary>
		/// Unlike Unity, which reads the project's layer names, this table is fixed, so any other
		/// name gives -1 and GetMask skips it.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < layerNames.Length; i++)
			{
				if (layerNames[i] != null && layerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			for (int i = 0; i < layerNames.Length; i++)
			{
				int layer = NameToLayer(layerNames[i]);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}

		private static string[] BuildLayerNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}
	}
}
