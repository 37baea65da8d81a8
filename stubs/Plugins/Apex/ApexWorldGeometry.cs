// Stand-in for Apex Path's Apex.WorldGeometry: the grid component (with the project's InitInPlay), its cells and the layer mapping component.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.WorldGeometry
{
	public interface IGrid
	{
		/// <summary>
		/// The cell under the position, or null when the position is outside the grid.
		/// </summary>
		Cell GetCell(Vector3 position);
	}

	/// <summary>
	/// One grid cell. No obstacles are baked into this stand-in, so every cell is walkable.
	/// </summary>
	public class Cell
	{
		public readonly int matrixPosX;
		public readonly int matrixPosZ;
		public readonly Vector3 position;

		public Cell(int x, int z, Vector3 position)
		{
			matrixPosX = x;
			matrixPosZ = z;
			this.position = position;
		}

		public bool IsWalkableToAll()
		{
			return true;
		}
	}

	/// <summary>
	/// A sizeX by sizeZ grid of square cells of cellSize, centred on the component's position when
	/// the grid is built. InitInPlay (re)builds it; reading grid first builds it as well.
	/// </summary>
	public class GridComponent : MonoBehaviour
	{
		public int sizeX = 1000;
		public int sizeZ = 1000;
		public float cellSize = 1f;

		Grid builtGrid;

		public IGrid grid
		{
			get
			{
				if(builtGrid == null)
				{
					InitInPlay();
				}
				return builtGrid;
			}
		}

		public void InitInPlay()
		{
			builtGrid = new Grid(transform.position, sizeX, sizeZ, cellSize);
		}

		class Grid : IGrid
		{
			readonly Vector3 origin;
			readonly int sizeX;
			readonly int sizeZ;
			readonly float cellSize;
			readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();

			public Grid(Vector3 centre, int sizeX, int sizeZ, float cellSize)
			{
				this.sizeX = sizeX;
				this.sizeZ = sizeZ;
				this.cellSize = cellSize;
				origin = new Vector3(centre.x - sizeX * cellSize * 0.5f, centre.y, centre.z - sizeZ * cellSize * 0.5f);
			}

			public Cell GetCell(Vector3 position)
			{
				int x = (int)System.Math.Floor((position.x - origin.x) / cellSize);
				int z = (int)System.Math.Floor((position.z - origin.z) / cellSize);
				if(x < 0 || z < 0 || x >= sizeX || z >= sizeZ)
				{
					return null;
				}
				long key = (long)x * sizeZ + z;
				Cell cell;
				if(!cells.TryGetValue(key, out cell))
				{
					Vector3 centre = new Vector3(origin.x + (x + 0.5f) * cellSize, origin.y, origin.z + (z + 0.5f) * cellSize);
					cell = new Cell(x, z, centre);
					cells[key] = cell;
				}
				return cell;
			}
		}
	}

	/// <summary>
	/// The physics layers the grid treats as static obstacles, terrain and units.
	/// </summary>
	public class LayerMappingComponent : MonoBehaviour
	{
		public LayerMask staticObstacleLayer;
		public LayerMask terrainLayer;
		public LayerMask unitLayer;
	}
}
