/*
 * Holds the two action lists for when the form loads and unloads. Each list starts empty, so code
 * that reads OnLoad or OnUnload gets an empty collection rather than null.
 */
using FormDataNameSpace;
using PropertyDescriptorNameSpace;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Actions run when the form is loaded and unloaded.
	/// </summary>
	public class EventsActions
	{
		ActionCollection	onLoad		= null;
		ActionCollection	onUnload	= null;

		public EventsActions()
		{
			onLoad		= new ActionCollection();
			onUnload	= new ActionCollection();
		}

		[PropertyOrder(10)]
		public ActionCollection OnLoad
		{
			get
			{
				return onLoad;
			}
			set
			{
				onLoad = value;
			}
		}
		[PropertyOrder(20)]
		public ActionCollection OnUnload
		{
			get
			{
				return onUnload;
			}
			set
			{
				onUnload = value;
			}
		}
	}
}
