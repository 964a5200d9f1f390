using System;
using UnityEngine;

namespace BTool
{
	/// <summary>
	/// Pages of items side by side that the pointer drags sideways; on release the nearest page
	/// snaps into place, and OnPageChangeEvent tells when the shown page changes.
	/// </summary>
	public class BScroll : MonoBehaviour
	{
		internal delegate void OnPageChangeDetegate(int page);

		internal OnPageChangeDetegate OnPageChangeEvent;

		public int pageCount = 1;
		/// <summary>
		/// Distance between two pages, in local units.
		/// </summary>
		public float pageWidth = 600f;
		/// <summary>
		/// Items in a row of a page; a cell is pageWidth / columns square.
		/// </summary>
		public int columns = 4;

		/// <summary>
		/// Share of the way to its place that the content makes each frame after a release.
		/// </summary>
		private const float BackRate = 0.2f;

		private float startX;
		private int currPage;

		private void Awake()
		{
			startX = transform.localPosition.x;
		}

		/// <summary>
		/// Puts the items under this scroll, scaled to scale, page after page with an equal share of
		/// them on each, in rows of columns cells centred on each page.
		/// </summary>
		internal void SetPos(Transform[] items, Vector3 scale)
		{
			int perPage = (items.Length + pageCount - 1) / pageCount;
			int rows = (perPage + columns - 1) / columns;
			float cell = pageWidth / columns;
			for (int i = 0; i < items.Length; i++)
			{
				int page = i / perPage;
				int col = i % perPage % columns;
				int row = i % perPage / columns;
				items[i].SetParent(transform);
				items[i].localScale = scale;
				items[i].localPosition = new Vector3(page * pageWidth + (col - (columns - 1) * 0.5f) * cell, ((rows - 1) * 0.5f - row) * cell, 0f);
			}
			Vector3 pos = transform.localPosition;
			pos.x = startX;
			transform.localPosition = pos;
			currPage = 0;
		}

		private void Update()
		{
			Vector3 pos = transform.localPosition;
			if (Input.touchCount > 0 || Input.GetMouseButton(0))
			{
				pos.x = ScrollUpdate(pos.x, BTools.Self.GetDragDelta().x, startX - (pageCount - 1) * pageWidth, startX, pageWidth * 0.5f, true, BackRate);
			}
			else
			{
				pos.x += (startX - currPage * pageWidth - pos.x) * BackRate;
			}
			transform.localPosition = pos;

			int page = Math.Max(0, Math.Min(pageCount - 1, (int)Math.Round((startX - pos.x) / pageWidth)));
			if (page != currPage)
			{
				currPage = page;
				if (OnPageChangeEvent != null)
				{
					OnPageChangeEvent(page);
				}
			}
		}

		/// <summary>
		/// The next position of a dragged strip whose place lies between min and max: moved by delta,
		/// never more than elastic past either end, and while not touched drawn back by backRate of
		/// the way to the end it has overshot.
		/// </summary>
		internal static float ScrollUpdate(float pos, float delta, float min, float max, float elastic, bool isTouching, float backRate)
		{
			pos = Math.Max(min - elastic, Math.Min(max + elastic, pos + delta));
			if (!isTouching)
			{
				if (pos > max)
				{
					pos += (max - pos) * backRate;
				}
				else if (pos < min)
				{
					pos += (min - pos) * backRate;
				}
			}
			return pos;
		}
	}
}
