/*
 * Declares subscribing to and unsubscribing from a topic by name.
 */
namespace MelvoTix.Xamarin.Base.Interfaces
{
    public interface IFirebase
    {
        void SubscribeToTopic(string topicName);

        void UnsubscribeToTopic(string topicName);
    }
}
