/*
 * Two interfaces declare the same pair of members: showing the layout tool and editing a control.
 * Only the first carries a Guid.
 */
namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;
	
	[Guid("CA25BB17-DFE6-43AE-8F6F-77AA2314E3D9")]
	public interface ILayoutViewService
	{
		void ShowLayoutTool();
		
	    void EditControl(object control);
	}

    public interface ILayoutViewServiceTest
    {
	    void ShowLayoutTool();
	    
	    void EditControl(object control);
	}
}
