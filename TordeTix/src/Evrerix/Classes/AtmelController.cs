namespace Evrerix.Classes
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Enthält alle attribute eines bestimmten Controllers.
    /// </summary>
    public class AtmelController
    {
        /// <summary>
        /// Verfügbare AtmelController
        /// </summary>
        private static List<AtmelController> AtmelControllers = new List<AtmelController>() 
        { 
            //ATmega32
            new AtmelController("ATmega32", new byte[] { 0x1E, 0x95, 0x02 }, 0x8000, 0x80),
            //ATmega64
            new AtmelController("ATmega64", new byte[] { 0x1E, 0x96, 0x02 }, 0x10000, 0x100),
            //ATmega644
            new AtmelController("ATmega644", new byte[] { 0x1E, 0x96, 0x09 }, 0x10000, 0x100),
            new AtmelController("ATmega644A", new byte[] { 0x1E, 0x96, 0x09 }, 0x10000, 0x100),
            //ATmega644P
            new AtmelController("ATmega644P", new byte[] { 0x1E, 0x96, 0x0A }, 0x10000, 0x100),
            new AtmelController("ATmega644PA", new byte[] { 0x1E, 0x96, 0x0A }, 0x10000, 0x100),
            //Xmega
            new AtmelController("ATxmega128D3", new byte[] { 0x1E, 0x97, 0x48 }, 0x20000, 0x200)
        };

        /// <summary>
        /// Gibt die Daten zu einem angegeben Controller zurück.
        /// </summary>
        /// <param name="controller">Controllertyp</param>
        /// <returns>Controllerdaten</returns>
        public static AtmelController GetController(string controller)
        {
            // Schaten in der Liste nach einem passenden Controller mit übereinstimmendem Namen
            AtmelController lController = AtmelControllers.Find(x => x.ControllerType.ToLower() == controller.ToLower());

            // Falls kein Controller gefunden wird, dann wird ein Excpetion ausgelöst
            if (lController == null)
            {
                throw new Exception(String.Format("Unbekannter Controllertyp '{0}'.", controller));
            }

            // Sämtliche Daten werden dann zurückgegeben
            return lController;
        }

        #region Constructor

        public AtmelController(string controllertype, Byte[] signature, int flashsize, int flashpage)
        {
            ControllerType  = controllertype;
            Signature       = signature;
            FlashSize       = flashsize;
            FlashPage       = flashpage;
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Controllertyp
        /// </summary>
        public string ControllerType { get; private set; }

        /// <summary>
        /// Signatur des Controllers
        /// </summary>
        public Byte[] Signature { get; private set; }

        /// <summary>
        /// Gesamtgröße des Flash
        /// </summary>
        public int FlashSize { get; private set; }

        /// <summary>
        /// Größe einer Page im Flash-Speicher
        /// </summary>
        public int FlashPage { get; private set; }

        #endregion

    }
}
