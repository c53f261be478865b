/*
 * One page of song items, with flags for whether earlier or later pages exist and a count; the
 * list starts empty, never null.
 */
using System.Collections.Generic;
using MusicImport.Models;

namespace MusicImport.Paging
{
	internal class SongListPage
	{
		public SongListPage()
		{
			this.items = new List<SongItem>();
		}

		public List<SongItem> items;

		public bool canpre;

		public bool cannext;

		public long existcount;
	}
}
