namespace UnityEngine
{
    public class Function
    {
        public Function() {
        }

        private static void emptyCtor() {
        }

        public string prototype {
            get {
                return prototype;
            }
            set {
                prototype = value;
            }
        }

        public int length {
            get {
                return length;
            }
        }

        public void call() {
        }

        public void apply() {
        }
    }
}
