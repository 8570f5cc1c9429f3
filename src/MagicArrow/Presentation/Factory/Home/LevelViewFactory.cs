/*
 * Wraps a LevelView supplied by the caller and exposes it unchanged through the public View field.
 */
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;

namespace MagicArrow.Presentation.Factory.Home
{
    public class LevelViewFactory
    {
		public LevelView View;

		public LevelViewFactory(LevelView view)
		{
			this.View = view;
		}
	}
}
