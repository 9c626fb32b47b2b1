 using System;
using System.Collections.Generic;
using UnityGameBase.Core.Savegame;

namespace UnityGameBase.Core.Savegame
{
    /// <summary>
    /// Every operation reports back through callbacks instead of a return value; the error callback
    /// gets the exception and an int.
    /// </summary>
    public interface IIOProvider
    {
        /// <summary>
        /// Reads the savegamedata from disk
        /// </summary>
        /// <typeparam name="T">Savegame type</typeparam>
        /// <param name="ID">ID of file</param>
        /// <param name="OnComplete">Called when finished</param>
        /// <param name="OnError">Called if an error occured</param>		
        void Read<T>(int ID,
						Action<SavegameData> OnComplete,
						Action<System.Exception, int> OnError) where T : ISavegame;

        /// <summary>
        /// Writes the savegamedata to disk
        /// </summary>
        /// <param name="pData">Savegame to write</param>
        /// <param name="OnComplete">Called when finished</param>
        /// <param name="OnError">Called if an error occured</param>		
        void Write<T>(SavegameData pData,
						 Action OnComplete,
						 Action<System.Exception, int> OnError) where T : ISavegame;
						 
		/// <summary>
        /// Removes the savegamedata from disk
        /// </summary>
        /// <param name="ID">ID of file</param>
        /// <param name="OnComplete">Called when finished</param>
        /// <param name="OnError">Called if an error occured</param>		
        void Remove<T>(int ID,
						 Action OnComplete,
						 Action<System.Exception, int> OnError) where T : ISavegame;

        /// <summary>
        /// Reads the meta data
        /// </summary>
        /// <typeparam name="T">Savegame type</typeparam>
        /// <param name="OnComplete">Called when finished</param>
        /// <param name="OnError">Called if an error occured</param>		
        void ReadMetadata<T>(
                                Action<List<Metadata>> OnComplete,
                                Action<System.Exception, int> OnError) where T : ISavegame;
    }
}
