using System.Collections.Generic;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.Messages
{
    /// <summary>
    /// Severity of a message in the <see cref="MessagePool"/>.
    /// </summary>
    internal enum MessageSeverity
    {
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// A context that collects the messages of the container API.
    /// </summary>
    public class MessageContext
    {
        private readonly List<KeyValuePair<MessageSeverity, string>> messages = new List<KeyValuePair<MessageSeverity, string>>();

        /// <summary>
        /// Gets whether the context holds an error.
        /// </summary>
        public bool AnyError
        {
            get { return this.messages.Exists(m => m.Key == MessageSeverity.Error); }
        }

        /// <summary>
        /// Gets whether the context holds a warning or an error.
        /// </summary>
        public bool AnyWarning
        {
            get { return this.messages.Exists(m => m.Key >= MessageSeverity.Warning); }
        }

        internal void Add(MessageSeverity severity, string text)
        {
            this.messages.Add(new KeyValuePair<MessageSeverity, string>(severity, text));
        }

        internal void Clear()
        {
            this.messages.Clear();
        }
    }

    /// <summary>
    /// The pool of messages that the container API reports while it reads, analyzes and synchronizes.
    /// </summary>
    public static class MessagePool
    {
        private static readonly MessageContext rootMessageContext = new MessageContext();

        /// <summary>
        /// Gets the root context, which holds every message.
        /// </summary>
        public static MessageContext RootMessageContext
        {
            get { return rootMessageContext; }
        }

        /// <summary>
        /// Gets the current context.
        /// </summary>
        public static MessageContext CurrentContext
        {
            get { return rootMessageContext; }
        }

        /// <summary>
        /// Removes all messages.
        /// </summary>
        public static void Clear()
        {
            rootMessageContext.Clear();
        }

        internal static void Add(MessageSeverity severity, string text)
        {
            rootMessageContext.Add(severity, text);
        }
    }
}
