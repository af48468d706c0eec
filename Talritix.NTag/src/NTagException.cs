using System;
using System.Runtime.Serialization;

namespace Talritix.NTag
{
   /// <summary>
   /// Base class for all NTag related exceptions
   /// </summary>
   [Serializable]
   public class NTagException : System.ApplicationException
   {
      /// <summary>
      /// Initialiserar en ny instans av denna klass
      /// </summary>
      public NTagException()
         : base()
      {
      }
      /// <summary>
      /// Initialiserar en ny instans av denna klass med ett specificerat felmeddelande
      /// </summary>
      /// <param name="message"></param>
      public NTagException(string message)
         : base(message)
      {
      }
      /// <summary>
      /// Initialiserar en ny instans av denna klass med ett specificerat felmeddelande och ett felobjekt som är orsaken till detta undantag.
      /// </summary>
      /// <param name="message"></param>
      /// <param name="ex"></param>
      public NTagException(string message, Exception ex)
         : base(message, ex)
      {
      }
      /// <summary>
      /// The serialization formatter calls this constructor through reflection to restore message
      /// and inner exception from a serialized stream. It is private, so derived exception classes
      /// cannot chain their own serialization constructors to it.
      /// </summary>
      private NTagException(SerializationInfo info, StreamingContext context)
         : base(info,context)
      {
      }
   }
}
