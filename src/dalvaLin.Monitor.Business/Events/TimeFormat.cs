using System;

namespace dalvaLin.Monitor.Business.Events
{
    public static class TimeFormat
    {
        /// <summary>
        /// Retorna a data e hora atual.
        /// </summary>
        public static DateTime GetDateTimeNow()
        {

            return DateTime.Now;
        }



        /// <summary>
        /// Local time in a fixed, sortable format, e.g. "2024/03/05 14:07:09", which is what Event
        /// stores.
        /// </summary>
        public static string GetDateTimeNowToString()
        {

            return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }
    }
}
