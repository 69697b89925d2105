/*
 * Groups three JalvirixFloat values as X, Y and Z; each is set up and advanced separately with its
 * own SetData and Calc.
 */
namespace Jalvirix
{
    // Vector3のデータグループ化
    public  class JalvirixVector3
    {
        public JalvirixFloat X;
        public JalvirixFloat Y;
        public JalvirixFloat Z;

        public JalvirixVector3()
        {
            this.X = new JalvirixFloat();
            this.Y = new JalvirixFloat();
            this.Z = new JalvirixFloat();
        }
    }
}
