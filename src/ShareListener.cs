using System.Collections.Generic;

/// <summary>
/// Класс для отлова события шаринга.
/// </summary>
public class ShareListener
{
    /// <summary>
    /// Вызывается при отмене шаринга.
    /// </summary>
    public static void ShareCanceled()
    {
        // A cancelled share and a completed one go under the same "share" event, told apart by
        // their parameters.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("is_canceled", true);
        Keen.Send("share", param);
    }

    /// <summary>
    /// Вызывается в случае успешного завершения шаринга.
    /// </summary>
    /// <param name="type">
    /// Тип сети.
    /// </param>
    public static void ShareComplete(string type)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // type is passed on as given; null or empty values are not checked.
        param.Add("type", type);
        Keen.Send("share", param);
    }
}
