/*
 * Toolbar callbacks for a button click and for a mouse drag with x and y coordinates.
 */
namespace DALMEVIA.PCSuit.View.Toolbar
{
	public interface IToolbarImp
	{
		void OnButtonClick(ToolbarButtons button);

		void OnMouseDrag(int x, int y);
	}
}
