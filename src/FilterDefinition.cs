/*
 * Describes one filter rule: a squawk-code range From–To with an action and a filter type. A new
 * rule covers 0 to SquawkForm.KMaxSquawkCode, has the Show action and the Squawk type. Its
 * properties are unchecked get/set pairs.
 */
using System;

namespace SquawkBox
{
   public class FilterDefinition
	{
		private int iFromSquawkCode;
		private int iToSquawkCode = SquawkForm.KMaxSquawkCode;

		private FilterAction iAction;
		private FilterType   iType;

      public FilterDefinition()
      {
			iFromSquawkCode	= 0;
			iToSquawkCode		= SquawkForm.KMaxSquawkCode;

			iAction				= FilterAction.Show;
			iType					= FilterType.Squawk;
      }

		public int From
		{
			get { return iFromSquawkCode; }
			set { iFromSquawkCode = value; }
		}

		public int To
		{
			get { return iToSquawkCode; }
			set { iToSquawkCode = value; }
		}

		public FilterAction Action
		{
			get { return iAction; }
			set { iAction = value; }
		}

		public FilterType Type
		{
			get { return iType; }
			set { iType = value; }
		}
	}
}
