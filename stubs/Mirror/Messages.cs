// Stand-in for the Mirror networking library (Mirror): the message base types and the connect/disconnect
// messages raised on both sides. Small working replacement, not Mirror.
using System.Text;

namespace Mirror
{
    public interface IMessageBase
    {
        void Serialize(NetworkWriter writer);
        void Deserialize(NetworkReader reader);
    }

    public class MessageBase : IMessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }

    public class ConnectMessage : MessageBase { }
    public class DisconnectMessage : MessageBase { }

    internal static class MessageId
    {
        // stable id of a message type: FNV-1a hash of its full name
        internal static int Of(System.Type type)
        {
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(type.FullName)) { h ^= b; h *= 16777619; }
            return (int)h;
        }
    }
}
