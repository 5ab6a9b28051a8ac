/*
 * Estimates a rough item count from the source file size for progress reporting. It also has a
 * consumer process a document into a scene handle and then cleans the consumer up.
 */
using System;
using Autodesk.Revit.DB;
using System.IO;

namespace PelvoTor
{
  class ConsumerProcessor
  {
    static int s_itemsGuess = 0;
    public static void Init(FileInfo srcFile)
    {
      // guess at number of items for estimating progress
      s_itemsGuess = (int)Math.Ceiling((float)srcFile.Length / 4500.0);
    }
   unsafe public static void Process(Document doc, LcNwcScene__Handle* scene_handle)
    {
      Consumer consumer = Consumer.GetConsumer();
      consumer.ProcessItems(doc, scene_handle);
      consumer.CleanUp();
    }

    public static int GetItemsGuess()
    { return s_itemsGuess; }
  }
}
