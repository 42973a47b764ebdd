/*
 * Function keeps a settable prototype string and a length that reads 0, since nothing assigns
 * _length; call and apply have empty bodies, and the constructor and emptyCtor do nothing.
 */
namespace UnityEngine
{
    public class Function
    {
        public Function() {
        }

        private static void emptyCtor() {
        }

        private string _prototype;

        private int _length;

        public string prototype {
            get {
                return _prototype;
            }
            set {
                _prototype = value;
            }
        }

        public int length {
            get {
                return _length;
            }
        }

        public void call() {
        }

        public void apply() {
        }
    }
}
