namespace com.evvidor.bigfarm.data
{
    public class ObjectId
    {
        /// <summary>
        /// Library item id constant.
        /// </summary>
        public static string ITEM_CERTIFICATE_PARK = "item_certificate_park";

        public ObjectId()
        {
        }
    }
}
