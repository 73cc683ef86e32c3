/*
 * Pairs a form layout structure with a form ID that starts at -1.
 */
namespace DXLogDAL
{
	public class CustomFormLayoutClass
	{
		public DALHeader.StructFormLayout FormLayout;

		public int FormID = -1;
	}
}
