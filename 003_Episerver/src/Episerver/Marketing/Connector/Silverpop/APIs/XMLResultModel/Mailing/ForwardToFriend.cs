namespace Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel.Mailing
{
    /// <summary>
    /// The forward-to-a-friend setting of a saved mailing.
    /// </summary>
    public class ForwardToFriend
    {
        public int ForwardType { get; set; }
    }
}
