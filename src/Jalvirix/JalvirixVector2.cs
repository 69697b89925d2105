/*
 * Groups two JalvirixFloat values as X and Y; each needs its own SetData and Calc.
 */
namespace Jalvirix
{
    // Vector2のデータグループ化
    public  class JalvirixVector2
    {
        public JalvirixFloat X;
        public JalvirixFloat Y;


        public JalvirixVector2()
        {
            this.X = new JalvirixFloat();
            this.Y = new JalvirixFloat();
        }
    }
}
