/*
 * Holds a pair of numbers; the int passed as list is stored widened to decimal.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace obbevan { 

	public class TransConnection {
		public TransConnection(int trans, int list) {
			Trans = trans;
			List = list;
		}

		public int Trans {
		    get;
		    set;
		}

		public decimal List {
		    get;
		    set;
		}
	}
}
