/*
 * Declares a single-method sink that receives trace message strings for output.
 */
namespace QuameFen.Shared.CloudStorage.Common.Diagnostics
{
  public interface ILogger
  {
    void Trace(string sMessage);
  }
}
