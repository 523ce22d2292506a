/*
 * A generic pooled list. Subclasses supply the row count and fill each cell. Refresh grows the
 * list by reusing hidden pooled cells, or instantiating the prefab when the pool is empty, and
 * shrinks it by hiding cells taken from the front. It then calls UpdateCell for every index. Cell
 * heights follow UserInterfaceLineHeightEvent messages from the UniRx MessageBroker until this
 * component is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using PrideRel;
using System;

public abstract class UIList<TCell> : MonoBehaviour where TCell : Component
{
    public VerticalLayoutGroup grid;

    [SerializeField]
    private TCell cellPrefab;

    [SerializeField]
    private int _cellHeight;

    public abstract int NumberOfCells();
    public abstract void UpdateCell(int index, TCell cell);

    /// <summary>
    /// Active rows in display order; position i here is the index passed to UpdateCell.
    /// </summary>
    protected List<TCell> cells = new List<TCell>(10);
    /// <summary>
    /// Hidden cells that are still children of the grid, waiting to be reused.
    /// </summary>
    private List<TCell> pooledCells = new List<TCell>(10);

    void Start()
    {
        // TakeUntilDestroy ends the subscription when this component is destroyed.
        MessageBroker.Default.Receive<UserInterfaceLineHeightEvent>().TakeUntilDestroy(this).Subscribe(
            OnUserInterfaceLineHeight);

    }

    protected void OnUserInterfaceLineHeight(UserInterfaceLineHeightEvent evt)
    { 
        // Leaves 4 units of spacing; a line height of 40 gives cells 36 high.
        SetCellHeight(evt.Height-4);
    }

    public int CellHeight
    {
        get { return _cellHeight; }
        set
        {
            _cellHeight = value;
            SetCellHeight(_cellHeight);
        }
    }

    // Sets the height of each cell
    public void SetCellHeight(int newHeight)
    {
        _cellHeight = newHeight;

        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].GetComponent<UICell>().SetCellHeight(_cellHeight);
        }
    }

    // This refreshes the grid, filling all cells from 0 to NumberOfCells()
    public void Refresh()
    {
        int numCells = cells.Count;
        int numRows = NumberOfCells();

        // For example, 2 cells and 5 rows adds 3 cells, while 5 cells and 3 rows pools 2 cells.
        if (numCells < numRows)
        {
            int missingCells = numRows - numCells;

            for (int index = 0; index < missingCells; index++)
            {
                AddCell();

            }
         
        }
        else if (numRows < numCells)
        {
            int surplusCells = numCells - numRows;

            for (int i = 0; i < surplusCells; i++)
            {
                // Always pools index 0, so cells leave from the front and the rest move up.
                // ReloadCells then rebinds each one to its new index.
                PushPooledCell(0);
            }
        }

        ReloadCells();
    }

    void AddCell()
    {
        TCell instance;

        if (pooledCells.Count > 0)
        {
            // Pooled cells are reused first-in, first-out.
            instance = PopPooledCell();
            // A reused cell may have been parked from the front; it becomes the last row.
            instance.transform.SetSiblingIndex(grid.transform.childCount - 1);
        }
        else
        {
            instance = Instantiate(cellPrefab);

            instance.name = instance.name.Replace("(Clone)", string.Empty);
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position.
            instance.transform.SetParent(grid.transform, false);
        }

        int cellIndex = cells.Count;

        instance.name = string.Format("Cell{0}", cellIndex);

        instance.transform.localScale = Vector3.one;

        if (instance.GetComponent<UICell>() != null)
        {
            // Brings a new or reused cell to the list's current height.
            instance.GetComponent<UICell>().SetCellHeight(CellHeight);

        }

        // Add this to the cells list
        cells.Add(instance);
    }

    public void RemoveAllCells()
    {
        while (cells.Count > 0)
        {
            PushPooledCell(0);
        }
    }

    /// <summary>
    /// Empties both lists and destroys every grid child, pooled cells included. Unity delays
    /// Destroy until the frame ends, so childCount stays fixed during the loop.
    /// </summary>
    public void ClearAllCells()
    {
        cells.Clear();
        pooledCells.Clear();

        Transform gridTransform = grid.transform;

        if (grid != null)
        {
            for (int i = 0; i < gridTransform.childCount; i++)
            {
                Destroy(grid.transform.GetChild(i).gameObject);
            }
        }
    }

    void ReloadCells()
    {
        for (int cellIndex = 0; cellIndex < cells.Count; cellIndex++)
        {
            UpdateCell(cellIndex, cells[cellIndex]); 
        }
    }

    void PushPooledCell(int cellIndex)
    {
        // The cell is hidden and moved into the pool rather than destroyed.
        cells[cellIndex].gameObject.SetActive(false);
        pooledCells.Add(cells[cellIndex]);
        cells.RemoveAt(cellIndex);
    }

    TCell PopPooledCell()
    {
        TCell cell = pooledCells[0];
        cell.gameObject.SetActive(true);
        pooledCells.RemoveAt(0);

        return cell;
    }
}
