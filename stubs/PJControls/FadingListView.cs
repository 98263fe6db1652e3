// Stand-in for PJControls' FadingListView: a ListView whose added, attached or detached items are highlighted in a
// colour that fades back to the list's own colours over FadingTime seconds.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PJControls
{
	public class FadingListView : ListView
	{
		#region fields
		public Color AddColor = Color.Green;
		public Color ChangeColor = Color.Green;
		public Color DeleteColor = Color.Red;
		/// <summary>Seconds a highlight takes to fade.</summary>
		public int FadingTime = 10;

		// item -> Fade, for the items still fading
		private Hashtable fading = new Hashtable();
		private Timer timer = new Timer();
		#endregion

		#region private class Fade
		private class Fade
		{
			public Color Color;
			public DateTime Start;
		}
		#endregion

		#region public FadingListView()
		public FadingListView()
		{
			timer.Interval = 100;
			timer.Tick += new EventHandler(timer_Tick);
		}
		#endregion

		#region public void AddItem(ListViewItem item)
		/// <summary>Adds the item, highlighted in AddColor.</summary>
		public void AddItem(ListViewItem item)
		{
			Items.Add(item);
			Highlight(item, AddColor);
		}
		#endregion

		#region public void ChangeItemAttach(ListViewItem item)
		/// <summary>Highlights the item in ChangeColor.</summary>
		public void ChangeItemAttach(ListViewItem item)
		{
			Highlight(item, ChangeColor);
		}
		#endregion

		#region public void ChangeItemDetach(ListViewItem item)
		/// <summary>Highlights the item in DeleteColor.</summary>
		public void ChangeItemDetach(ListViewItem item)
		{
			Highlight(item, DeleteColor);
		}
		#endregion

		#region private void Highlight(ListViewItem item, Color color)
		private void Highlight(ListViewItem item, Color color)
		{
			Fade fade = new Fade();
			fade.Color = color;
			fade.Start = DateTime.Now;
			fading[item] = fade;
			item.BackColor = color;
			timer.Start();
		}
		#endregion

		#region private void timer_Tick(object sender, EventArgs e)
		// steps each fading item's BackColor from its highlight towards the list's BackColor
		private void timer_Tick(object sender, EventArgs e)
		{
			foreach (ListViewItem item in new ArrayList(fading.Keys))
			{
				Fade fade = (Fade)fading[item];
				double done = (DateTime.Now - fade.Start).TotalSeconds / FadingTime;
				if (done >= 1)
				{
					item.BackColor = BackColor;
					fading.Remove(item);
				}
				else
					item.BackColor = Color.FromArgb(
						(int)(fade.Color.R + (BackColor.R - fade.Color.R) * done),
						(int)(fade.Color.G + (BackColor.G - fade.Color.G) * done),
						(int)(fade.Color.B + (BackColor.B - fade.Color.B) * done));
			}
			if (fading.Count == 0)
				timer.Stop();
		}
		#endregion

		#region protected override void Dispose(bool disposing)
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
		#endregion
	}
}
