/*
 * Contract for getting a typed service and opening a control for editing.
 */
namespace FendeZo.Services.Project
{
	public interface IFrameDesignerToobleService
    {
        TService GetService<TService>() where TService : class;
        
        void EditControl(object control);
    }
}
