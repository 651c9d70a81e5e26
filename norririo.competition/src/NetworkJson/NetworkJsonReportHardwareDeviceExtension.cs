/*
 * Converts report hardware devices between the domain model and network JSON. GetEntity finds the
 * device in the serie by ObjID and applies base data. It overwrites the vendor, serial, category,
 * type, calibration, approval and name fields, links a competition only when an ID is given, and
 * then calls UpdateNavigation. ToNetworkJsonReportHardwareDevice copies the same fields back and
 * writes the competition and serie as their ObjIds.
 */
using System;
using norririo.competition;
using norririo.competition.NetworkJsonCompetition;
using norririo.competition.NetworkJson;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonReportHardwareDeviceExtension
    {

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonReportHardwareDevice dto, Serie serie)
        {
            ReportHardwareDevice reportHardwareDevice = serie.GetReportHardwareDevice(dto.ObjID);
            dto.SetBaseData( reportHardwareDevice);
            
            // These fields are copied as they are, so nulls in the DTO overwrite local values.
            reportHardwareDevice.Vendor = dto.Vendor;
            reportHardwareDevice.Serial = dto.Serial;
            reportHardwareDevice.Category = dto.Category;
            reportHardwareDevice.Type = dto.Type;
            reportHardwareDevice.Calibration = dto.Calibration;
            reportHardwareDevice.Approved = dto.Approved;
            reportHardwareDevice.Name = dto.Name;

            // A missing CompetitionId keeps the current competition instead of clearing it.
            if (dto.CompetitionId != null)
            {
                reportHardwareDevice.Competition = serie.GetCompetition(dto.CompetitionId.Value);   
            }

            reportHardwareDevice.UpdateNavigation();

            return reportHardwareDevice;
        }

        public static NetworkJsonReportHardwareDevice ToNetworkJsonReportHardwareDevice(this ReportHardwareDevice e) 
        {
            // A null device gives a null DTO. Competition and serie become null when unset.
            if (e == null) { return null; }
            var dto = new NetworkJsonReportHardwareDevice()
            {
                ObjID = e.ObjId,
                BradatroId = e.BradaTroId,
                GenericJsonStoreContent = e.GenericJsonStoreContent,
                Vendor = e.Vendor,
                Serial = e.Serial,
                Category = e.Category,
                Type = e.Type,
                Calibration = e.Calibration,
                Approved = e.Approved,
                Name = e.Name,

                CompetitionId = e.Competition?.ObjId,
                SerieId = e.Serie?.ObjId
            };

            return dto;
        }
    }
}
