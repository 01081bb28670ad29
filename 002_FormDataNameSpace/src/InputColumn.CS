using PropertyDescriptorNameSpace;


namespace FormDataNameSpace
{
	public class InputColumn : Column
	{	
		//-------------------------------
		//    Constructor
		//-------------------------------
		public InputColumn() : base()
		{
			Items = new InputColumnItemCollection(this);
		}

		
	}
}
