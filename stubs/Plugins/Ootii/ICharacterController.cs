// Stand-in for the ootii actor controller interface: src names it only as a parameter type of its controller delegates.
namespace com.ootii.Actors
{
    public interface ICharacterController
    {
    }
}
