/*
 * Declares a builder that creates a LocalBean and reports a file name.
 */
namespace LocalModels
{
    public interface BeanBuilder
    {
        LocalBean createBean();

        string GetFilename();
    }
}
