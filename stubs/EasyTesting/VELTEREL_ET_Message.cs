// Stand-in for the Easy Testing library's VELTEREL_ET_Message (a message line of its panel);
// the project uses only its MessageType enum.
public class VELTEREL_ET_Message
{
    public enum MessageType
    {
        Info,
        Warning,
        Error
    }
}
