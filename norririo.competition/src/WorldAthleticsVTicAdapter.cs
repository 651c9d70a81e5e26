using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using IdentityModel.Client;
using norririo.competition.ExternalInterfaces.ODF;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    public class WorldAthleticsVTicAdapter
    {
        XmlSerializer ser = new XmlSerializer(typeof(OdfBody));

        public bool EnableLive { get; set; }
        
        public string Output_Link { get; set; } 
        public string Token { get; set; }
        
        private readonly HttpClient _httpClient;

        public WorldAthleticsVTicAdapter()
        {
            this._httpClient = new HttpClient();
            this.EnableLive = false;
#if !VIEWER
            GlobalListener.Instance.NetworkInboundData += Instance_NetworkInboundData;
            GlobalListener.Instance.NetworkRelatedChanged += Instance_NetworkRelatedChanged;
#endif
            Output_Link = "https://webhook.site/00000000-0000-0000-0000-000000000000";
        }


        private async Task HandleDataChanges(IEnumerable<EntityBase> dataEntities)
        {

            var list = dataEntities.ToList().Where(se => se is Communication).Cast<Communication>();
            List<Communication> all = new List<Communication>();
            foreach (var data in list)
            {
                if (!all.Contains(data))
                {
                    if (data.CommunicationType != CommunicationType.OfficialCommunication)
                    {
                        continue;
                    }
                    else
                    {
                        all.Add(data);
                    }
                }
            }

            foreach (var offComm in all)
            {
                await PushOffComm(offComm);
            }
        }

        private async Task Instance_NetworkRelatedChanged(object sender, NetworkRelatedChangedEventArgs<object> e)
        {
            if (!this.EnableLive)
            {
                return;
            }
            try
            {
                if (e.Sender == null && e.SenderCollection != null)
                {
                    await HandleDataChanges(e.SenderCollection);
                }
                else if (e.Sender is EntityBase se)
                {
                    await HandleDataChanges(new List<EntityBase>() { se });
                }
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, DateTime.Now.ToString("HH:mm:ss.fff") + " " + e?.ToString(), GlobalLogLevel.Error);
            }
        }


        private async Task Instance_NetworkInboundData(object sender, NetworkRelatedChangedEventArgs<object> e)
        {
            if(!this.EnableLive)
            {
                return;
            }
            try
            {
                if (e.Sender == null && e.SenderCollection != null)
                {
                    await HandleDataChanges(e.SenderCollection);
                }
                else if (e.Sender is EntityBase se)
                {
                    await HandleDataChanges(new List<EntityBase>() { se });
                }
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, DateTime.Now.ToString("HH:mm:ss.fff") + " " + e?.ToString(), GlobalLogLevel.Error);
            }
        }
        public async Task PushOffComm(Communication offComm)
        {
            var pushElement = OdfHelper.CommunicationToOdf(offComm);
            if (pushElement != null)
            {
                var content = new StringContent(OdfHelper.Serialize(pushElement), Encoding.UTF8, "application/xml");
                var request = new HttpRequestMessage
                {
                    Content = content,
                    Method = HttpMethod.Post,
                    RequestUri = new Uri(Output_Link),
                };
                request.SetBearerToken(Token);

                var response = await _httpClient.SendAsync(request);
                if (!response.IsSuccessStatusCode)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, DateTime.Now.ToString("HH:mm:ss.fff") + " " + response?.ToString(), GlobalLogLevel.Error);
                }
            }
        }
    }
}
