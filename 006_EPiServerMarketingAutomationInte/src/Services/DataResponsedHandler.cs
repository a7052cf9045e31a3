/*
 * Declares a generic callback taking a sender and ResponseArgs whose payload type must derive from
 * ResponseBase.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
	public delegate void DataResponsedHanler<S, A>(S sender, ResponseArgs<A> args) where A : ResponseBase;
}
