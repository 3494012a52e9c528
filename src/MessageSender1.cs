/// <summary>
/// App settings sent to the coupon service.
/// </summary>
public class MessageSender1
{
	public static string PackageName = "com.example.detective";
}
