// Stand-in for ootii's messaging (com.ootii.Messages): src only imports the namespace, so it holds
// one of its types and nothing more.
namespace com.ootii.Messages
{
    public interface IMessage { }
}
