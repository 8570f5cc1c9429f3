/*
 * Holds a LevelModel that is created fresh when the factory is constructed.
 */
using MagicArrow.Presentation.Model;

namespace MagicArrow.Presentation.Factory.Home
{
	public class LevelModelFactory
	{
		public LevelModel Model;

		public LevelModelFactory()
		{
			Model = new LevelModel();
		}
	}
}
