/*
 * Declares private writeExternal and readExternal methods over IDataOutput and IDataInput.
 */
namespace flash.utils
{
    public class IExternalizable
    {
        private void writeExternal(IDataOutput param1)
        {
            
        }

        private void readExternal(IDataInput param1)
        {
            
        }
    }
}
