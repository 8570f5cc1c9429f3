/*
 * Holds one board cell: its row and column, its world position, and an occupied flag that starts
 * false.
 */
using UnityEngine;

public class BoardGridItem
{
	public bool positionOccupied;

	public int col;

	public int row;

	public Vector3 vecPosition;

	/// <summary>
	/// Takes the row before the column, the reverse of the field order.
	/// </summary>
	public BoardGridItem(int r, int c, Vector3 pvecPosition)
	{
		this.col = c;
		this.row = r;
		this.vecPosition = pvecPosition;
	}

	public override string ToString()
	{
		return string.Format("col = {0} - row = {1} - vecPos = {2}", col, row, vecPosition.ToString());
	}
}
