namespace thrift
{

    /// <summary>
    /// Action operation codes
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// Ping from server
        /// After receiving player should send pong with game version
        /// </summary>
        PING,  // = 0
        
        /// <summary>
        /// Test for undefined
        /// All payload should be saved on client and send to server in ping request
        /// </summary>
        TEST,  // = 1
        
        /// <summary>
        /// Codes are implicit and follow declaration order; reordering or inserting members shifts
        /// the values the server expects.
        /// </summary>
        CHAT_MESSAGES,  // = 2
        
        CHAT_MESSAGE,  //= 3
    }
}
