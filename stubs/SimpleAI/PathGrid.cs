// Stand-in for the SimpleAI navigation asset's grid terrain: only the members the game calls.
using UnityEngine;

namespace SimpleAI.Navigation
{
	public interface IPathTerrain
	{
		int NumberOfCells { get; }

		Vector3 GetCellCenter(int index);
	}

	/// <summary>
	/// A flat grid of square cells laid out from origin along x (columns) and z (rows).
	/// </summary>
	public class PathGrid : IPathTerrain
	{
		private Vector3 m_origin;
		private int m_numberOfRows;
		private int m_numberOfColumns;
		private float m_cellSize;

		public PathGrid(Vector3 origin, int numberOfRows, int numberOfColumns, float cellSize)
		{
			m_origin = origin;
			m_numberOfRows = numberOfRows;
			m_numberOfColumns = numberOfColumns;
			m_cellSize = cellSize;
		}

		public int NumberOfCells
		{
			get { return m_numberOfRows * m_numberOfColumns; }
		}

		public Vector3 GetCellCenter(int index)
		{
			int row = index / m_numberOfColumns;
			int column = index % m_numberOfColumns;
			return m_origin + new Vector3((column + 0.5f) * m_cellSize, 0f, (row + 0.5f) * m_cellSize);
		}
	}
}
