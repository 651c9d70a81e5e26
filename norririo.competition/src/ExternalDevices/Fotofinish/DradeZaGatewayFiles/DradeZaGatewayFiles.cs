/*
 * Defines a fotofinish device that reuses the OmegaStar file handling and changes two things: the
 * constructor fixes its names and settings, and the thousandth-time hook replaces the part of a
 * result below a whole minute.
 */
using System;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.ExternalDevices.Fotofinish.DradeZaGatewayFiles
{
	[Serializable]
	[ExternalHardware(
		DisplayName = "DradeZa Gateway Files",
		Version = "1.0",
		ShowInManager = true,
		NeededModule = norririo.torrazo.NorririoModule.Fotofinish)]
	public class DradeZaGatewayFiles : norririo.competition.ExternalDevices.Fotofinish.OmegaStar.OmegaStar
	{
		public DradeZaGatewayFiles()
		{
			Name = "DradeZa Gateway Files";
			GivenName = "DradeZa Gateway Files";
            UseThousandth = true;
            SendsReactionTimes = true;
            UseCsvStartList = false;
            ExportClubName = false;
        }

        /// <summary>
        /// Values are in milliseconds. The remainder below a full minute is dropped and the parsed
        /// number is added, so Value 83456 with text "23457" gives 60000 + 23457 = 83457. When the
        /// remainder is 0, a whole minute is removed instead, so 120000 with "500" gives 60500. The
        /// method returns false and leaves Value unchanged if the text is not an integer or the new
        /// value is not positive.
        /// </summary>
        protected override bool SetThousandthTime(FotofinishSingleResult res, string thousandthText)
        {
            if (UseThousandth && res != null && res.Value > 0)
            {
                var time = res.Value;
                if (int.TryParse(thousandthText, out int thousandth))
                {
                    var oldThousandth = time % 60000;
                    double secondTime = 0;
                    if (oldThousandth > 0)
                    {
                        secondTime = time - oldThousandth;
                    }
                    else
                    {
                        secondTime = time - 60000;
                    }
                    var newTimeValue = secondTime + thousandth;
                    if (newTimeValue > 0)
                    {
                        res.Value = newTimeValue;
                        res.Resolution = 3;
                        return true;
                    }
                }
            }
            return false;
        }

	}
}
