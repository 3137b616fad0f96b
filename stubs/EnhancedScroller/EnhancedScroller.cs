// Stand-in for EnhancedScroller's EnhancedUI.EnhancedScroller: ReloadData asks the delegate for the cell
// count and sizes and makes one cell view per cell under the scroller's container (no culling); cell
// views are recycled by prefab. Setting the delegate reloads the data at the scroller's next Update.
// The scroll position is kept in the same units as the cell sizes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        [NonSerialized] public int dataIndex;
        [NonSerialized] public int cellIndex;
        [NonSerialized] internal EnhancedScrollerCellView prefab;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        [NonSerialized] Transform container;
        [NonSerialized] float scrollPosition;
        [NonSerialized] bool reloadData;
        IEnhancedScrollerDelegate scrollerDelegate;
        readonly List<EnhancedScrollerCellView> active = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();
        readonly List<float> sizes = new List<float>();

        public IEnhancedScrollerDelegate Delegate
        {
            get { return scrollerDelegate; }
            set
            {
                scrollerDelegate = value;
                reloadData = true;
            }
        }

        internal Transform Container
        {
            get
            {
                if (container == null)
                {
                    container = new GameObject("Container").transform;
                    container.SetParent(transform, false);
                }
                return container;
            }
        }

        float ScrollSize
        {
            get
            {
                float total = 0f;
                foreach (float size in sizes)
                    total += size;
                return Math.Max(0f, total - ((RectTransform)transform).sizeDelta.y);
            }
        }

        public float ScrollPosition
        {
            get { return scrollPosition; }
            set { scrollPosition = Mathf.Clamp(value, 0f, ScrollSize); }
        }

        void Update()
        {
            if (reloadData)
                ReloadData();
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            reloadData = false;
            foreach (EnhancedScrollerCellView cell in active)
                if (cell != null)
                {
                    cell.gameObject.SetActive(false);
                    recycled.Add(cell);
                }
            active.Clear();
            sizes.Clear();
            if (Delegate == null)
                return;
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
                sizes.Add(Delegate.GetCellViewSize(this, i));
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
                cell.dataIndex = i;
                cell.cellIndex = i;
                cell.transform.SetSiblingIndex(i);
                cell.gameObject.SetActive(true);
                active.Add(cell);
            }
            ScrollPosition = scrollPositionFactor * ScrollSize;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cell = recycled.Find(c => c != null && c.prefab == cellPrefab);
            if (cell != null)
                recycled.Remove(cell);
            else
            {
                cell = Instantiate(cellPrefab, Container);
                cell.prefab = cellPrefab;
            }
            return cell;
        }

        public void ClearAll()
        {
            foreach (EnhancedScrollerCellView cell in active)
                if (cell != null)
                    Destroy(cell.gameObject);
            foreach (EnhancedScrollerCellView cell in recycled)
                if (cell != null)
                    Destroy(cell.gameObject);
            active.Clear();
            recycled.Clear();
            sizes.Clear();
            scrollPosition = 0f;
        }

        public void JumpToDataIndex(int dataIndex)
        {
            float offset = 0f;
            for (int i = 0; i < dataIndex && i < sizes.Count; i++)
                offset += sizes[i];
            ScrollPosition = offset;
        }
    }
}
