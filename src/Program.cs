namespace ZzalCollectShuttle
{
    using System;
    using System.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// 프로그램의 시작점.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }
    }
}
