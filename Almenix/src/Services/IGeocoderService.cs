/*
 * A contract with a single yes-or-no query, IsPresent, for platform code.
 */
namespace Almenix.Services
{
    public interface IGeocoderService
    {
        bool IsPresent();
    }
}
