/*
 * Fills a division row for an event division, a tour division or a tour stop. Three prefab names
 * share this class, and the description, price, max and status widgets are optional. setItem runs
 * the name, description, price and status setters in that order, and each one branches on the same
 * stored object.
 */
using UnityEngine;
using System;

public class BSListItem_event_division : BSListItem {

    public const string PREFAB_NAME = "list_item_event_division";
    public const string PREFAB_NAME_LIGHT = "list_item_event_division_light";
    public const string PREFAB_NAME_PRICE = "list_item_event_division_price";

    public BSImgStatus m_status;
    public BSText m_name;
    public BSText m_description;
    public BSText m_txtStatus;

    // registration prices - optional
    public BSText m_regPriceDescription;
    public BSText m_regMaxDescription;

    protected BSDivisionObjectStatus __item;

    public override void setItem<T>(T _object) {
        __item = _object as BSDivisionObjectStatus;
        setName();
        setDescription();
        setPriceDescription();
        setStatus();
    }

    protected void setName() {
        // Tour stops show "event name - division name"; all other items show the division name.
        if (__item.isTourDivisionStop()) {
            BSTourDivisionStop stop = __item as BSTourDivisionStop;
            m_name.setText(stop.getEventName() + " - " + stop.getDivisionName(), false);
        } else {
            m_name.setText(__item.getDivisionName(), false);
        }
    }

    protected void setPriceDescription() {

        // Tour divisions clear both price fields. Any other object that is not an event division
        // leaves the fields as they were.
        if (__item is BSTourDivision) {
            if (m_regPriceDescription != null) { m_regPriceDescription.empty(); }
            if (m_regMaxDescription != null) { m_regMaxDescription.empty(); }
            return;
        }

        BSEventDivision div = __item as BSEventDivision;
        if (div == null) { return; }

        // display price
        if (m_regPriceDescription != null) {
            string priceStr = "";
            // The price shows only while the current app event has registration activated;
            // otherwise the field is cleared. A price of 0 uses the empty-price text. Any other
            // price fills %v with the amount and %c with the currency.
            if (BSApp.Instance.getCurrentEvent().getRegistrationStatus() != BSDelegationRegistrationRules.RegistrationStatus.notactivated) {
                int price = div.getRegistrationPrice();
                string currency = div.getRegistrationPriceCurrency();
                priceStr = price == 0 ? ISLocalization.Localize("event_reg_prices_item_price_empty", "") : ISLocalization.LocalizeAndReplace("event_reg_prices_item_price_value", price, "%v").Replace("%c", currency);
            }
            m_regPriceDescription.setText(priceStr, false);
        }

        // display max
        if (m_regMaxDescription != null) {
            int max = div.getRegistrationMax();
            // A max of 0 uses the empty-max text; any other value fills %v.
            string maxStr = max == 0 ? ISLocalization.Localize("event_reg_prices_item_max_empty", "") : ISLocalization.LocalizeAndReplace("event_reg_prices_item_max_value", max, "%v");
            m_regMaxDescription.setText(maxStr, false);
        }
    }

    protected void setDescription() {
        if (m_description == null) { return; }

        String description = BSApp.GetEventDivisionFullName(__item);

        // For tour stops, the stop's date interval replaces the full name.
        if (__item.isTourDivisionStop()) {
            BSTourDivisionStop stop = (BSTourDivisionStop)__item;
            DateTime start = stop.getDateStart();
            DateTime end = stop.getDateEnd();
            description = BSDateTime.FormatDateInterval(start, end, true);
        }

        m_description.setText(description, false);
    }

    protected void setStatus() {
        int status = __item.getStatus();
        int subStatus = __item.getSubStatus();
        string statusContent = __item.getStatusContent();

        string statusDescription = "";
        // Stops show text only for status 4 or 3; any other status leaves the text empty.
        if (__item.isTourDivisionStop()) {
            if (status == 4) {
                statusDescription = ISLocalization.LocalizeAndReplace("list_item_event_status_congratulations", statusContent, "%v");
            } else if (status == 3) {
                statusDescription = ISLocalization.Localize("list_item_event_division_status_started", "");
            }
        } else if( __item.isTour() ) {
            BSTourDivision tourDivision = __item as BSTourDivision;           
            string keyStr = "list_item_event_division_status_tour_empty";
            int stops = tourDivision.getNbStops();
            int done = tourDivision.getNbStopsDone();
            int nbRiders = tourDivision.getNbParticipants(); 
            // With no stops the empty key is kept. Otherwise, zero riders selects the
            // no-participants key. Every key gets %v for stops, %d for stops done and %p for
            // riders, for example 5, 2 and 30.
            if (stops > 0) {
                if(nbRiders==0) {
                    keyStr = "list_item_event_division_status_tour_noparticipants";
                } else {
                    keyStr = "list_item_event_division_status_tour_status";
                }                
            }
            statusDescription = ISLocalization.LocalizeAndReplace(keyStr, stops, "%v").Replace("%d", done.ToString()).Replace("%p", nbRiders.ToString());
        } else {
            BSEventDivision div = __item as BSEventDivision;
            if (status == 4) {
                statusDescription = ISLocalization.LocalizeAndReplace("list_item_event_status_congratulations", statusContent, "%v");
            } else if (status == 3) {
                statusDescription = ISLocalization.Localize("list_item_event_division_status_started", "");
            } else {
                // More than one rider selects the multi key. %v takes the rider count and %h the
                // heat draw count.
                int riders = __item.getNbParticipants();
                int riderDraws = div.getNbParticipantsHeatDraw();
                statusDescription = ISLocalization.LocalizeAndReplace(riders > 1 ? "list_item_event_division_status_preparation_multi" : "list_item_event_division_status_preparation_single", riders.ToString(), "%v").Replace("%h", riderDraws.ToString());
            }
        }

        if (m_txtStatus != null) {
            m_txtStatus.setText(statusDescription, false);
        }
        // Only m_txtStatus and m_status are null-checked here; the status image gets the raw
        // status pair.
        if (m_status != null) {
            m_status.setStatus(status, subStatus);
        }
    }

    public override BSObject getItem() {
        return __item;
    }
}
