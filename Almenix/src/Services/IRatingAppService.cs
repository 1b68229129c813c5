/*
 * ExtendedApplication calls Rate on every start with the running start count.
 */
namespace Almenix.Services
{
    public interface IRatingAppService
    {
        void Rate(int numberOfStarts);
    }
}
