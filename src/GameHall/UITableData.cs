// Project's own (missing from the first commit), written from its callers AwardView, TopPriceMatchView
// and UserRecallView: fills a UITable with one copy of the row template per data row. The template is
// hidden; rows are kept and reused by later binds, those beyond the data hidden.
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
	public class UITableData
	{
		UITable table;
		GameObject element;
		Transform parent;
		List<GameObject> rows = new List<GameObject>();

		public UITableData(UITable table, GameObject element, Transform parent)
		{
			this.table = table;
			this.element = element;
			this.parent = parent;
			element.SetActive(false);
		}

		/// <summary>
		/// Each resource sets the widget at its path in the row; a missing widget is skipped.
		/// </summary>
		public void BindData(List<DefaultResource[]> data)
		{
			for (int i = 0; i < data.Count; i++)
			{
				if (i == rows.Count)
				{
					rows.Add(NGUITools.AddChild(parent.gameObject, element));
				}
				GameObject row = rows[i];
				row.name = i.ToString("D4");
				row.SetActive(true);
				foreach (DefaultResource resource in data[i])
				{
					if (resource == null)
					{
						continue;
					}
					Transform widget = row.transform.Find(resource.uiName);
					if (widget == null)
					{
						continue;
					}
					widget.gameObject.SetActive(resource.active);
					resource.Apply(widget.gameObject);
				}
			}
			for (int i = data.Count; i < rows.Count; i++)
			{
				rows[i].SetActive(false);
			}
			table.repositionNow = true;
		}
	}
}
